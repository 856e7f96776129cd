/*
 * Shows the end-of-level stars. It waits for Ending to report a finished landing, then reveals one
 * to three star sprites in turn, each with its sound. After that, SwitchStars toggles between the
 * stars and an email share button. Start finds the named children and the Ending on the object
 * tagged "EndPlatform". Once AnimEndStars sets m_settingStars, Update redraws the chosen view
 * every frame.
 */
using UnityEngine;
using System.Collections;

public class UIStarScript : MonoBehaviour
{
	
	private GameObject        m_starOne;
	private GameObject        m_starTwo;
	private GameObject        m_starThree;
    private GameObject        m_email;

	/// <summary>
	/// Chooses which view Update draws after the stars have been set.
	/// </summary>
	private bool              m_showStars = true;
	private bool              m_settingStars;
	private int               m_numStars;
	
	private Ending            m_endingScript;


    /// <summary>
    /// Each star's sound plays at most once, even if AnimEndStars runs more than once.
    /// </summary>
    private bool              m_playOne = true;
    private bool              m_playTwo = true;
    private bool              m_playThree = true;
	// Use this for initialization
	void Start () 
	{
		m_endingScript      =   GameObject.FindGameObjectWithTag("EndPlatform").GetComponent<Ending>();
		foreach(Transform child in transform){
			switch(child.name){
			case "StarOne":
				m_starOne   =  child.gameObject;
				break;
			case "StarTwo" :
				m_starTwo   =  child.gameObject;
				break;
			case "StarThree":
				m_starThree =  child.gameObject;
				break;
			case "EmailButton":
				m_email     =  child.gameObject;
				break;
			}
		}
		ShowStars();
        // With no stars counted yet, ShowStars only hides the email button; the stars are then
        // hidden too until the animation.
        m_starOne.renderer.enabled = m_starTwo.renderer.enabled = m_starThree.renderer.enabled =  false ;
	}

	// Update is called once per frame
	void Update ()
	{
		// Until m_settingStars becomes true, each frame with a finished landing reads the star
		// count again and starts AnimEndStars.
		if(m_endingScript.GetFinishLanding() && !m_settingStars){
			m_numStars = m_endingScript.GetNumStars();
			if(m_numStars > 0)
				StartCoroutine("AnimEndStars");	
		}
		if(m_settingStars){
			if(m_showStars)
				ShowStars();
			else
				ShowShare();
		}
	}
	
	
	IEnumerator AnimEndStars()
	{
		// Timing for three stars: the first shows at 0.3 s, the second at 0.8 s and the third at
		// 1.3 s, then drawing passes to Update.
		yield return new WaitForSeconds(0.3f);
		m_starOne.renderer.enabled = true;
		if(m_playOne){
			m_endingScript.PlayStar(0);
			m_playOne = false;
		}
		if(m_numStars > 1){
			yield return new WaitForSeconds(0.5f);
			m_starTwo.renderer.enabled = true;
			if(m_playTwo){
				m_endingScript.PlayStar(1);
				m_playTwo = false;
			}
		}
		if(m_numStars > 2){
			yield return new WaitForSeconds(0.5f);
			m_starThree.renderer.enabled = true;
			if(m_playThree){ 
				m_endingScript.PlayStar(2);
				m_playThree = false;
			}
		}
		m_settingStars = true;
	}
	
	void ShowShare()
	{
		m_starOne.renderer.enabled = m_starTwo.renderer.enabled = m_starThree.renderer.enabled = false;
		m_email.active = m_email.renderer.enabled = true;
	}
	
	void ShowStars()
	{
        m_starOne.renderer.enabled = true;
		// A star is shown for each count above its position: two stars show StarOne and StarTwo.
		if(m_numStars > 1){
			m_starTwo.renderer.enabled = true;
		}
		if(m_numStars > 2){
			m_starThree.renderer.enabled = true;
		}
		m_email.active = m_email.renderer.enabled = false;
	}
	
	void SwitchStars()
	{
		// Flips between the star view and the share view.
		if(m_showStars)
			m_showStars = false;
		else
			m_showStars = true;
	}
}
