using UnityEngine;

/// <summary>
/// The player's helicopter. It rests where the level puts it until the first lift, then flies along +z:
/// right moves it forward, left back, lift up, and without lift it falls. The level time runs from take-off
/// until it has landed.
/// </summary>
public class Helecopter : MonoBehaviour 
{
	// Set every frame by UIController.
	public bool 		m_liftMove;
	public bool 		m_leftMove;
	public bool 		m_rightMove;

	// Units per second. At full speed a 180 unit level takes 18 seconds, inside three stars (21).
	public float 		m_forwardSpeed = 10.0f;
	public float 		m_backSpeed = 5.0f;
	public float 		m_liftSpeed = 6.0f;
	public float 		m_fallSpeed = 6.0f;

	private bool 		m_alive = true;
	private bool 		m_takenOff;
	private bool 		m_landing;
	private bool 		m_landed;
	private bool 		m_winScreen;
	private bool 		m_loseScreen;
	private float 		m_landingZ;
	private float 		m_levelTime;
	private float 		m_startZ;

	public bool CanTakeOff
	{
		get { return m_alive && !m_landing; }
	}

	public bool Landed
	{
		get { return m_landed; }
	}

	public bool WinScreen
	{
		get { return m_winScreen; }
	}

	void Start () 
	{
		m_startZ = transform.position.z;
		// Hands this helicopter and the panel manager on to the scripts that wait for them.
		GameObject panelManager = GameObject.FindGameObjectWithTag("PanelManager");
		Ending ending = GameObject.FindGameObjectWithTag("EndPlatform").GetComponent<Ending>();
		GetComponent<BaddieBlaster>().SetupBlaster(this);
		ending.SetPanalMan(panelManager);
		panelManager.GetComponent<MenuInvokeMethods>().SetMenuMethodsStuff(gameObject, this, ending);
	}
	
	void Update () 
	{
		if(!m_alive || m_landed)
			return;

		if(m_landing)
		{
			// Input has stopped; it flies on by itself to the landing point.
			float step = m_forwardSpeed * Time.deltaTime;
			m_levelTime += Time.deltaTime;
			if(System.Math.Abs(m_landingZ - transform.position.z) <= step)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, m_landingZ);
				m_landed = true;
				m_winScreen = true;
			}
			else
			{
				transform.Translate(Vector3.forward * (m_landingZ > transform.position.z ? step : -step));
			}
			return;
		}

		if(m_liftMove)
			m_takenOff = true;
		if(!m_takenOff)
			return;

		m_levelTime += Time.deltaTime;
		float rise = m_liftMove ? m_liftSpeed : -m_fallSpeed;
		float move = (m_rightMove ? m_forwardSpeed : 0.0f) - (m_leftMove ? m_backSpeed : 0.0f);
		transform.Translate(new Vector3(0.0f, rise, move) * Time.deltaTime);
	}

	// Meeting anything but its own rockets or the end platform is a crash, unless a bubble shield takes it.
	void OnTriggerEnter(Collider _other)
	{
		if(!m_alive || _other.GetComponent<PlayerMissile>() || _other.gameObject.tag == "EndPlatform")
			return;

		DallaVo.PurchasedItem shield = DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("BubbleShield");
		if(shield.purchased)
		{
			Debug.Log("Bubble shield used up on " + _other.name);
			shield.purchased = false;
			return;
		}
		Debug.Log("Crashed into " + _other.name);
		m_alive = false;
		m_loseScreen = true;
	}

	public void StartLanding(float _z)
	{
		m_landing = true;
		m_landingZ = _z;
	}

	public bool GetAlive()
	{
		return m_alive;
	}

	public void KillHelecopter()
	{
		m_alive = false;
	}

	// True after a crash until the lose panel has been shown.
	public bool GetLoseScreen()
	{
		return m_loseScreen;
	}

	public void SetLoseScreen()
	{
		m_loseScreen = false;
	}

	public float GetLevelTime()
	{
		return m_levelTime;
	}

	public string GetLevelTimeString()
	{
		return string.Format("{0:f2}", m_levelTime);
	}

	public float GetLevelDistance()
	{
		return GameObject.FindGameObjectWithTag("EndPlatform").transform.position.z - m_startZ;
	}

	// Kept only when there is no best time yet or this one beats it.
	public void CheckBestLevelTime()
	{
		float best = StageController.Instance.GetCurrentBestTime();
		if(best <= 0.0f || m_levelTime < best)
		{
			StageController.Instance.SetBestTime(m_levelTime);
		}
	}
}
