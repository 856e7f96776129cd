/*
 * Drives one stage button on the stage menu. It shows or hides a sibling lock object from
 * StageController's unlock state. When pressed, it either opens level select for an unlocked stage
 * or offers the unlock-all purchase through an Android alert.
 */
using UnityEngine;

public class PlayStage : MonoBehaviour {

	UIPanelManager m_panelManager;
	GameObject 	m_lock;
	public int m_stageIdx;
	
	
	void Start () {
		// Needs an object tagged PanelManager and a sibling named StageLock under the same parent;
		// without the sibling, m_lock stays null and the renderer calls below throw.
		m_panelManager = GameObject.FindGameObjectWithTag("PanelManager").GetComponent<UIPanelManager>();
		foreach(Transform t in transform.parent.transform){
			if(t.name == "StageLock"){
				m_lock = t.gameObject;
				break;
			}
		}
		if(StageController.Instance.IsStageUnlocked(m_stageIdx)){
			m_lock.renderer.enabled = false;
		} else {
			m_lock.renderer.enabled = true;
		}
	}
	
	void Update () {
		// Indexes at or past MaxStage (4) always hide the lock.
		if(m_stageIdx < StageController.Instance.MaxStage) {
			if(StageController.Instance.IsStageUnlocked(m_stageIdx)){
				m_lock.renderer.enabled = false;
			} else {
				m_lock.renderer.enabled = true;
			}
		} else {
			m_lock.renderer.enabled = false;
		}
	}
	
	public void Play(){
		Debug.Log("Hit playbutton");
		if(StageController.Instance.IsStageUnlocked(m_stageIdx)){	
			StageController.Instance.CurrentStage = m_stageIdx;
			m_panelManager.BringIn("LevelSelect");
			FlurryAndroid.logEvent(string.Format("Selected stage {0}",StageController.Instance.GetCurrentStageName()));
			// The object four parents up holds SetLevels, which rebuilds the level list for the
			// stage just made current.
			transform.parent.transform.parent.transform.parent.transform.parent.GetComponent<SetLevels>().SetupLevels();
		} else if (StageController.Instance.CanUnlockStage(m_stageIdx)) {
			FlurryAndroid.logEvent(string.Format("Pressed tried to play locked stage {0}",StageController.Instance.GetStageName(m_stageIdx)));
			// The handler is added only for this alert and removes itself on any button, so it
			// acts once per prompt.
			EtceteraAndroidManager.alertButtonClickedEvent += buyStageAlertClicked; 
			EtceteraAndroid.showAlert("This stage is locked!", "Fancy unlocking all stages now? Or just play your way through.", "Cancel", "Unlock");
		}
	}
	
	public void buyStageAlertClicked(string obj){
		if(obj == "Unlock"){
			Debug.Log("In unlock all stages from PlayStage");
			PurchaseManager.Instance.Purchase(PurchaseManager.Instance.productIdentifierStageUnlock);
		}
		EtceteraAndroidManager.alertButtonClickedEvent -= buyStageAlertClicked;
	}
}
