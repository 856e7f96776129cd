/*
 * Takes the scene name stored in StageController, hides the banner for the main menu or resumes
 * ads otherwise, then loads that scene asynchronously.
 */
using UnityEngine;
using System.Collections;

public class LoadScene : MonoBehaviour
{
	private string sceneToLoad;
	
	// Use this for initialization
	void Start()
	{		
		sceneToLoad = StageController.Instance.GetSceneToLoad();
		
		if(sceneToLoad == "MainMenu")
		{
			AdMobAndroid.hideBanner(true);
		}
		else
		{
			AdManager.Resume();
		}
			
		StartCoroutine("LoadLevelWithProgress");
	}
	
	
	IEnumerator LoadLevelWithProgress()
	{
		AsyncOperation async = Application.LoadLevelAsync(sceneToLoad);
    	while (!async.isDone) {
			yield return null;
		}
		
		Destroy(this);
	}
}
