/*
 * Fires up to two rockets, left then right, one per press of the on-screen button tagged
 * "BlasterButton". The rockets are only usable if the shop reports "BaddieBlaster" as purchased.
 * SetupBlaster must run before the first Update, because Update reads the button and the player
 * that it stores. Each press fires the next rocket through PlayerMissile and plays a sound. From
 * then on Update moves every launched rocket forward each frame.
 */
using UnityEngine;

public class BaddieBlaster : MonoBehaviour 
{
	public GameObject 				m_leftRocket;
	public GameObject 				m_rightRocket;
	private GameObject 				m_blasterButton;
    private UIActionBtn             m_blasterAction;

	/// <summary>
	/// Latches after a shot so a held button fires only once; it clears when the button returns to
	/// NORMAL, which allows the next press.
	/// </summary>
	private bool                    m_shootRocket;
	/// <summary>
	/// Counts shots taken: 0 means none, 1 means the left rocket is gone, 2 means both are gone;
	/// TranslateRockets uses it to choose which rockets to move.
	/// </summary>
	private int                     m_currentBullet;
	private bool                    m_blasterActive;
	private Helecopter              m_player;

    private AudioSource             m_shootingSound;
	
	public bool BlasterActive
	{
		get { return m_blasterActive; }
		set { m_blasterActive = value; }
	}
	
	void Start () 
	{
		m_blasterActive = false;
	}
	
	public void SetupBlaster(Helecopter _player){
        Debug.Log("In setup blaster");
		m_blasterButton = GameObject.FindGameObjectWithTag("BlasterButton");
		m_blasterAction = m_blasterButton.GetComponent<UIActionBtn>();
        Debug.Log("Action button: " + m_blasterAction);
		// The blaster is active only when the shop's "BaddieBlaster" item is marked purchased;
		// otherwise the button and both rockets are hidden below.
		m_blasterActive = DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("BaddieBlaster").purchased;
		m_player = _player;

		if(!m_blasterActive){
            Debug.Log("In blaster not active");
			m_blasterButton.renderer.enabled = false;
			m_blasterButton.active = false;
            m_leftRocket.renderer.enabled = false;
            m_rightRocket.renderer.enabled = false;
		}
        // Uses the third AudioSource on this object, so at least three must be attached or the
        // index throws.
        m_shootingSound = GetComponents<AudioSource>()[2];
	}
	
	void Update ()
	{
		// Fires only on the first frame the button reads ACTIVE while the player is alive.
		if(m_blasterAction.controlState == UIButton.CONTROL_STATE.ACTIVE && !m_shootRocket && m_player.GetAlive())
		{
            Debug.Log("Shoot button active");
			ShootRocket();
			m_shootRocket = true;
            m_shootingSound.Play();
		}
		
		if(m_blasterAction.controlState == UIButton.CONTROL_STATE.NORMAL && m_shootRocket)
		{
			m_shootRocket = false;
		}
		
		if(m_currentBullet > 0)
		{
			TranslateRockets();
		}
		
        if(!m_player.GetAlive()){
            m_blasterButton.renderer.enabled = false;
        }
	}
	
	void ShootRocket()
	{
        Debug.Log("In shoot rocket current bullet: " + m_currentBullet);
		// Case 0 launches the left rocket and case 1 the right one; after the second shot the
		// button is hidden and deactivated because nothing is left to fire.
		switch(m_currentBullet)
		{
		case 0:
			m_leftRocket.GetComponent<PlayerMissile>().FireRocket();
			break;
		case 1:
			m_rightRocket.GetComponent<PlayerMissile>().FireRocket();
			m_blasterButton.renderer.enabled = false;
			m_blasterButton.gameObject.active = false;
			break;
		default:
			break;
		}
		m_currentBullet++;
	}
	
	void TranslateRockets()
	{
		// With one shot taken only the left rocket moves; with two, both move at 25 units per
		// second along their own forward axis. Each rocket is unparented on its first moved frame
		// so it travels in world space instead of following the helicopter, and the parent check
		// makes that happen once.
		switch(m_currentBullet)
		{
		case 1:
			if(m_leftRocket)
			{
				m_leftRocket.transform.Translate(Vector3.forward * 25.0f * Time.deltaTime);
				if(m_leftRocket.transform.parent)
				{
					m_leftRocket.transform.parent = null;
				}
			}
		    break;
		case 2:
			if(m_leftRocket)
			{
				m_leftRocket.transform.Translate(Vector3.forward * 25.0f * Time.deltaTime);
			}
			if(m_rightRocket)
			{
				m_rightRocket.transform.Translate(Vector3.forward * 25.0f * Time.deltaTime);
				if(m_rightRocket.transform.parent)
				{
					m_rightRocket.transform.parent = null;
				}
			}
			break;
		default:
			break;
		}
		
		
	}
}
