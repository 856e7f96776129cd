/*
 * Sits on the end platform and drives the end of a level. When the alive helicopter comes within
 * 20 units of the platform on z, it starts the landing. Once the helicopter reports a win, it
 * scores stars and coins, unlocks the next level, shows the win panel and saves. Whenever the
 * helicopter raises its lose flag, it shows the lose panel instead. Start finds the player and
 * builds the ending sounds, and SetPanalMan must supply the panel manager before either panel can
 * appear.
 */
using UnityEngine;

public class Ending : MonoBehaviour {
	
	
	/// <summary>
	/// How far ahead of the platform on z the landing is triggered.
	/// </summary>
	private float 								m_slowDistance = 20.0f;
	private GameObject          				m_player;
	/// <summary>
	/// Set once the win has been handled, so CheckLand runs a single time.
	/// </summary>
	private bool 								m_finishLanding;
	private Helecopter			         		m_heleScript;

	private UIPanelManager				m_panelScript;
	/// <summary>
	/// Star count from WorkOutStars, read later through GetNumStars.
	/// </summary>
	private int							m_numStars;/*Star stuff*/
	public GameObject                   m_endingSounds;
    private AudioSource                 m_starOne;
    private AudioSource                 m_starTwo;
    private AudioSource                 m_starThree;
    private AudioSource                 m_winSound;
    private AudioSource                 m_loseSound;
	public bool GetFinishLanding(){
		return m_finishLanding;
	}
	
	// Use this for initialization
	void Start ()
    {
        // Falls back to a direct child named "EndSounds" when no sound prefab is assigned in the
        // inspector.
        if (m_endingSounds == null)
        {
            foreach (Transform child in transform)
            {
                if (child.name == "EndSounds")
                {
                    m_endingSounds = child.gameObject;
                }
            }
        }
		m_player =  GameObject.FindGameObjectWithTag("Player");
		m_heleScript = m_player.GetComponent("Helecopter") as Helecopter;
        SetAudio();
	}
	
	public void SetPanalMan( GameObject _manager)
	{
		m_panelScript = _manager.GetComponent<UIPanelManager>();
	}
	
	void Update ()
	{
        if (m_heleScript.GetLoseScreen())
        {
            BringinLose();
        }

        // Needs the player in range, no finished landing and a living helicopter; CheckLand kills
        // the helicopter, which also ends this branch.
        if (m_player.transform.position.z > transform.position.z - m_slowDistance && !m_finishLanding && m_heleScript.GetAlive())
		{
            if (!m_heleScript.Landed)
            {
                // Landing target is 2 units short of the platform's z.
                m_heleScript.StartLanding(transform.position.z-2.0f);
            }
            if (m_heleScript.WinScreen)
            {
                CheckLand();
            }
        }
	}
	
	private void CheckLand()
	{
	    m_heleScript.CheckBestLevelTime();
        WorkOutStars();
        // Unlocks the next level only if it exists: with MaxLevelnum 10, level index 8 unlocks 9,
        // while index 9 unlocks nothing.
        if (StageController.Instance.CurrentLevel + 1 < StageController.Instance.MaxLevelnum)
        {
            StageController.Instance.UnlockLevel(StageController.Instance.CurrentStage ,StageController.Instance.CurrentLevel + 1);
        }
        m_panelScript.DismissImmediate();
        m_panelScript.BringIn("WinPanal");
        m_heleScript.KillHelecopter();
		m_finishLanding = true;
        m_winSound.Play();
        // Writes the stored preferences to disk after the level result has been recorded.
        PlayerPrefs.Save();
	}

    private void BringinLose()
    {
        m_panelScript.DismissImmediate();
        m_panelScript.BringIn("LosePanal");
        m_heleScript.SetLoseScreen();
        m_heleScript.KillHelecopter();
        m_loseSound.Play();
    }

	/// <summary>
	/// Also pushes the star count into StageController each time it is read.
	/// </summary>
	public int GetNumStars(){
        StageController.Instance.SetNumStars(m_numStars);
		return m_numStars;
	}
	
	void WorkOutStars()
	{
        int coinVal = StageController.Instance.GetCoinsEarnedRecord();
        int coinEarn = 0;
		m_numStars = 1; //Default the value of stars to one; 
		float timeVal = m_heleScript.GetLevelTime();
		float distanceVal = m_heleScript.GetLevelDistance();
		// Thresholds scale with distance: 3 stars if time is under 2.1 × (distance/18), 2 if under
		// 2.3 ×, else 1. For distance 360 the scale is 20, so under 42 gives 3 stars and under 46
		// gives 2.
		float timeDistScale = distanceVal/18.0f;
		if(timeVal < timeDistScale+timeDistScale*1.3f)
		{
			m_numStars = 2;
		}
		if(timeVal < timeDistScale+timeDistScale*1.1f)
		{
			m_numStars = 3;
		}

        //if we are on the first 4 levels give 3 stars
        if (StageController.Instance.CurrentStage < 1 && StageController.Instance.CurrentLevel < 4)
        {
            m_numStars = 3;
        }

        // Coin reward per star count: 25, 50 or 100.
        switch (m_numStars)
        {
            case 1:
                coinEarn = 25;
                break;
            
            case 2:
                coinEarn = 50;
                break;

            case 3:
                coinEarn = 100;
                break;

            default:
                break;
        }

        // Only improvement over the stored record is paid. With a record of 50 and 3 stars (100),
        // 50 coins are added and the record becomes 100; with 1 star (25) nothing is paid and
        // coins earned is set to 0.
        if (coinEarn - coinVal > 0)
        {
            StageController.Instance.SetCoinsEarnedRecord(coinEarn);
            StageController.Instance.SetCoinsEarned(coinEarn - coinVal);
            DallaVo.CurrencyManager.AddCurrency(coinEarn - coinVal);
        }
        else
            StageController.Instance.SetCoinsEarned(0);

        if(StageController.Instance.GetLevelsCompleted())
        {
            StageController.Instance.SetStageBest();
        }
	}

    private void SetAudio()
    {
        // Works on a spawned copy of the sound prefab, which must carry at least five AudioSources
        // in the order: three star sounds, lose, win.
        GameObject soundObj = (GameObject)Instantiate(m_endingSounds);
        m_starOne =    soundObj.GetComponents<AudioSource>()[0];
        m_starTwo =    soundObj.GetComponents<AudioSource>()[1];
        m_starThree =  soundObj.GetComponents<AudioSource>()[2];
        m_loseSound =  soundObj.GetComponents<AudioSource>()[3];
        m_winSound =   soundObj.GetComponents<AudioSource>()[4];
    }

    /// <summary>
    /// Index 0 to 2 picks a star sound; any other value plays nothing.
    /// </summary>
    public void PlayStar(int _idx)
    {
        switch (_idx)
        {
            case 0:
                m_starOne.Play();
                break;
            case 1:
                m_starTwo.Play();
                break;
            case 2:
                m_starThree.Play();
                break;
            default:
                break;
        }
    }
}
