/*
 * Share and feedback actions for the menu and in-game screens. The email methods log an event,
 * hide ads and open the Android email composer with text from CopyScript. The refresh methods put
 * status text into twitterCopy.
 */
using UnityEngine;

public class SocialMediaScript : MonoBehaviour
{
	public UIButton twitterLogoutButton;
	
	public SpriteText twitterCopy;
	
	/// <summary>
	/// Set by the email share methods to record whether sharing started in game or from the menu.
	/// </summary>
	private bool inGame;
	private bool mustPostFacebook;
	private bool mustPostTwitter;
	
	private static bool needInitializing = true;


	// Use this for initialization
	void Start ()
	{
	}
	
	
	void OnDisable()
	{
	}
	
	
	#region Twitter


	void twitterLogin()
	{
	}

	
	void twitterLoginFailed( string error )
	{
	}
	
	
	void twitterPost()
	{
	}
	
	
	void twitterPostFailed( string error )
	{
 	}
	
	#endregion

	
	#region Facebook

	
	void facebookLogin()
	{
	}
	
	
	void facebookPost()
	{
	}

	#endregion


	/// <summary>
	/// Fills the {0}, {1} and {2} placeholders of a CopyScript template with stage, level and
	/// score, in that order.
	/// </summary>
	string FormatString(string format, string stage, string level, string score)
	{
		return string.Format(format, stage, level, score);
	}
	 

	public void MenuShareFacebook()
	{
	}

	public void GameShareFacebook(string stage, string level, string score)
	{
	}	
	 


	public void GameShareTwitter(string stage, string level, string score)
	{
	}
	
	
	public void MenuShareTwitter()
	{
	}

	
	public void TwitterLogout()
	{
	}

	
	#region Email


	public void GameShareEmail(string stage, string level, string score)
	{
		FlurryAndroid.logEvent("Email share from in game");
		
		AdManager.SetHidden(true);
		
		inGame = true;
		
		// The in-game body carries the stage, level and score, while the menu and feedback emails
		// use fixed text.
		EtceteraAndroid.showEmailComposer( CopyScript.gameEmailAddress, CopyScript.gameEmailSubject, FormatString(CopyScript.gameEmailBody, stage, level, score), false );
	}	
	
	
	public void MenuShareEmail()
	{
		FlurryAndroid.logEvent("Pressed share from options");
		
		AdManager.SetHidden(true);
		
		inGame = false;
		
		EtceteraAndroid.showEmailComposer( CopyScript.menuEmailAddress, CopyScript.menuEmailSubject, CopyScript.menuEmailBody, false );
	}


	public void Feedback()
	{
		EtceteraAndroid.showEmailComposer( CopyScript.feedbackEmailAddress, CopyScript.feedbackEmailSubject, CopyScript.feedbackEmailBody, false );		
	}
	
	
	public void Review()
	{
	}
	
	#endregion
	
	public void GameRefreshSpriteText(string stage, string level, string score)
	{
		twitterCopy.Text = FormatString(CopyScript.gameTwitterStatus, stage, level, score);
	}
	
	
	public void MenuRefreshSpriteText()
	{
		twitterCopy.Text = CopyScript.menuTwitterStatus;
	}
}
