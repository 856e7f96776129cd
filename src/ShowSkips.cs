/*
 * Hides the skip controls on a results screen when no skip is needed and shows the next-level
 * button instead.
 */
using UnityEngine;

public class ShowSkips : MonoBehaviour 
{
	public GameObject m_nextLevelButton;
	
	// Use this for initialization
	void Start () 
	{
		// With MaxLevelnum 10 and CurrentLevel 9, the next index 10 falls past the stage, so the
		// unlock state of the next stage decides instead.
		if(StageController.Instance.CurrentLevel + 1 < StageController.Instance.MaxLevelnum)
		{
			if(StageController.Instance.IsLevelUnlocked(StageController.Instance.CurrentStage, StageController.Instance.CurrentLevel + 1))
			{
				HideSkip();
			}
		}
		else if(StageController.Instance.IsStageUnlocked(StageController.Instance.CurrentStage + 1))
		{
			HideSkip();
		}
		
		if(StageController.Instance.CurrentLevel + 1 > StageController.Instance.MaxLevelnum)
		{
			HideSkip();
		}
	}
	
	void HideSkip()
	{
		foreach(Transform child in transform)
		{
			child.gameObject.active = false;
			child.gameObject.renderer.enabled = false;
			
			if(child.name == "SkipButton")
			{
				child.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		}
		
		gameObject.active = false;
		m_nextLevelButton.renderer.enabled = true;
	}
}
