/*
 * Turns player input into the helicopter's left, right and lift flags every frame. The flags are
 * cleared first and then set from keys (Space, A, D). The same frame also reads either on-screen
 * buttons, on screens wider than 1020 pixels, or raw touch zones. All input is ignored until the
 * helicopter can take off.
 */
using UnityEngine;

public class UIController : MonoBehaviour 
{
	
	GameObject         m_player;
	Helecopter         m_heleScript;
	public GameObject  m_leftButton;
	public GameObject  m_rightButton;
	public GameObject  m_liftButton;


	private UIActionBtn         m_leftAction;
	private UIActionBtn         m_rightAction;
	private UIActionBtn         m_liftAction;

	// Use this for initialization
	void Start () 
	{
		m_player                    =       GameObject.FindGameObjectWithTag("Player");
		m_heleScript                =       m_player.gameObject.GetComponent("Helecopter") as Helecopter;

		m_leftAction                =       m_leftButton.GetComponent<UIActionBtn>();
		m_rightAction               =       m_rightButton.GetComponent<UIActionBtn>();
		m_liftAction                =       m_liftButton.GetComponent<UIActionBtn>();
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		// Clearing first means a flag stays true only while its input is held, and none stay set
		// while take-off is blocked.
		ResetFlags();
		if(!m_heleScript.CanTakeOff)
			return;

		if(Input.GetKey(KeyCode.Space))
			m_heleScript.m_liftMove = true;
		if(	Input.GetKey(KeyCode.A))
			m_heleScript.m_leftMove = true;
		if(Input.GetKey(KeyCode.D))
			m_heleScript.m_rightMove = true;
		
		// Wide screens read the button states; narrower ones map touch positions themselves.
		if(Screen.width > 1020){
			if(m_liftAction.controlState == UIButton.CONTROL_STATE.ACTIVE	)
				m_heleScript.m_liftMove = true;
			if(m_leftAction.controlState == UIButton.CONTROL_STATE.ACTIVE	)
				m_heleScript.m_leftMove = true;
			if(m_rightAction.controlState == UIButton.CONTROL_STATE.ACTIVE	)
				m_heleScript.m_rightMove = true;
		}else{
				HandleInput();
		}
	}
	
	void ResetFlags()
	{
		m_heleScript.m_leftMove    = false;
		m_heleScript.m_rightMove   = false;
		m_heleScript.m_liftMove    = false;
	}
	
	void HandleInput()
	{
		// Ended and Canceled touches are skipped, so a lifted finger stops counting that frame.
		foreach(Touch touch in Input.touches){
			switch(touch.phase){
			case TouchPhase.Began:
	          	TouchMove(touch.position);
				break;
			case TouchPhase.Moved:
	          	TouchMove(touch.position);
				break;
			case TouchPhase.Stationary:
	          	TouchMove(touch.position);
				break;
			}
		}
	}
	
	void TouchMove(Vector2 _touchPos)
	{		
		// Only touches in the bottom strip, as tall as the lift button, steer.
		if(_touchPos.y > m_liftAction.height) //If touch isn't on the moving space.
			return;
		
        // With left 100, right 100, lift 150 and screen 1000 wide: x under 100 is left, 100 to 300
        // is right, and over 850 is lift.
        if(_touchPos.x > Screen.width - m_liftAction.width )
			m_heleScript.m_liftMove     = true;
		if(_touchPos.x < m_leftAction.width)
			m_heleScript.m_leftMove     = true;
		if(_touchPos.x < m_leftAction.width + m_rightAction.width*2.0f && _touchPos.x > m_leftAction.width )
			m_heleScript.m_rightMove     = true;
	}

}
