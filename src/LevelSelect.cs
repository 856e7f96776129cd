/*
 * Drives one level button on the level-select screen. Start finds its star sprites and lock child
 * and shows saved progress. Each frame, Update re-reads the best time, stars and unlock state from
 * StageController, so the display follows changes made elsewhere. SetTextFlag, called from
 * ShowTimes, chooses whether an unlocked button shows its best time or its level number. Pressing
 * an unlocked level starts it through the loading scene, while pressing a locked one offers a
 * stage-unlock purchase.
 */
using UnityEngine;
using System.Collections;

public class LevelSelect : MonoBehaviour 
{	
	/// <summary>
	/// Zero-based index into StageController's per-level data; the player sees it one higher, so 0
	/// reads as "1".
	/// </summary>
	public int 		m_levelNumber;
	private PackedSprite[] m_stars;

	private string 	m_bestTime;
	private int		m_numStars;
	private	GameObject 	m_lock;
	private UIActionBtn m_actionButton;
	private bool m_loadLevel;

	/// <summary>
	/// Set through SetTextFlag; while true, Update shows the best time in place of the level
	/// number.
	/// </summary>
	private bool m_showTime = false;
	
	public SpriteText m_levelNumberText;
	public SpriteText m_timesText;
	
	// Use this for initialization
	void Start () 
	{
		m_actionButton = GetComponent<UIActionBtn>();

		// Formats to two decimals, so 12.5 becomes "12.50".
		m_bestTime = string.Format("{0:f2}", StageController.Instance.GetBestTime(m_levelNumber));
		m_timesText.Text = m_bestTime;
		m_timesText.renderer.enabled = false;
		
		m_numStars = StageController.Instance.GetLevelStars(m_levelNumber);
		m_stars = new PackedSprite[3];
		
		int starIdx = 0;
		// Children named levelReward fill m_stars in child order, and the one named Lock becomes
		// m_lock; ShowStars expects three levelReward children.
		for(int i = 0; i < transform.childCount; i++)
		{
			if(transform.GetChild(i).name == "levelReward")
			{
				m_stars[starIdx] = transform.GetChild(i).gameObject.GetComponent<PackedSprite>();
				starIdx++;
			}
			
			if(transform.GetChild(i).name == "Lock")
			{
				m_lock = transform.GetChild(i).gameObject;
			}
		}
		
		ShowStars();
		m_levelNumberText.Text = (m_levelNumber + 1).ToString();
		
		if(StageController.Instance.IsLevelUnlocked(StageController.Instance.CurrentStage, m_levelNumber))
		{
			m_lock.renderer.enabled = false;
		}

	}

	void ShowStars()
	{
		// Stars below the earned count play Got and the rest play None; with 2 stars, indexes 0
		// and 1 get Got and index 2 gets None.
		for(int i = 0; i < 3; i++)
		{
			if(i < m_numStars)
			{
				m_stars[i].PlayAnim("Got");
			}
			else
			{
				m_stars[i].PlayAnim("None");
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_bestTime = string.Format("{0:f2}", StageController.Instance.GetBestTime(m_levelNumber));
		m_numStars = StageController.Instance.GetLevelStars(m_levelNumber);
		
		ShowStars();
		
		if(!StageController.Instance.IsLevelUnlocked(StageController.Instance.CurrentStage, m_levelNumber))
		{
			m_lock.renderer.enabled = true;
			m_levelNumberText.renderer.enabled = false;
			m_timesText.renderer.enabled = false;
		}
		else
		{
			if(m_showTime)
			{
				m_timesText.Text = m_bestTime;
				m_timesText.renderer.enabled = true;
				m_levelNumberText.renderer.enabled = false;
			}
			else
			{
				m_timesText.renderer.enabled = false;
				m_levelNumberText.renderer.enabled = true;
			}
			
			m_lock.renderer.enabled = false;
		}
		
		if(m_actionButton.controlState == UIButton.CONTROL_STATE.PRESSED)
		{
			if(StageController.Instance.IsLevelUnlocked(StageController.Instance.CurrentStage, m_levelNumber))
			{
				StageController.Instance.SetCurrentLevelPlaying(m_levelNumber);
				
				FlurryAndroid.logEvent(string.Format("Playing {0} Level: {1}", StageController.Instance.GetCurrentStageName(), m_levelNumber));
				
				PlayLevel();
			}
			else
			{
				FlurryAndroid.logEvent(string.Format("Tried to play locked level {0} in stage {1}", m_levelNumber, StageController.Instance.GetCurrentStageName()));
				
				// present a confirmation dialog
				EtceteraAndroidManager.alertButtonClickedEvent += buyStageAlertClicked;
				EtceteraAndroid.showAlert( "This stage is locked!", "Fancy unlocking all stages now? Or just play your way through.", "Cancel", "Unlock");
	
				// Returning the button to NORMAL keeps the next frame from seeing PRESSED again
				// and showing the alert once more.
				m_actionButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				
			}
		}
		
	}
	
	
	/// <summary>
	/// Receives the label of the clicked alert button; only Unlock starts the purchase, and the
	/// handler removes itself whichever button was clicked.
	/// </summary>
	public void buyStageAlertClicked(string obj){
		if( obj == "Unlock" )
		{
			PurchaseManager.Instance.Purchase(PurchaseManager.Instance.productIdentifierStageUnlock);
			
			
			StartCoroutine("ShowSpinner");
			
			
		}
		
		EtceteraAndroidManager.alertButtonClickedEvent -= buyStageAlertClicked;
		
	}
	
	public void PlayLevel()
	{
		
		FlurryAndroid.logEvent(string.Format("Playing level: {0} stage: {1}", m_levelNumber, StageController.Instance.GetCurrentStageName()));
		
		// Scene names are the stage name followed by the one-based level, so level index 2 gives
		// the stage name plus "3"; LoadScene reads this name back.
		StageController.Instance.SetSceneToLoad(StageController.Instance.GetCurrentStageName() + (m_levelNumber + 1));
		Application.LoadLevel("LoadLevelScene");
	}

	public void SetTextFlag(bool _state)
	{
		m_showTime = _state;
	}

	IEnumerator ShowSpinner()
	{
		yield return new WaitForSeconds(0.2f);
		PurchaseManager.Instance.ShowSpinner();
	}
}
