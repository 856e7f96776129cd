/*
 * Fills a SpriteText each frame with one of four values chosen by inspector flags, checked in this
 * order: the level number, the current best time read live, the best time cached in Start, or the
 * running level time from the player's Helecopter component. The two running flags add a "Best: "
 * or "Time: " prefix.
 */
using UnityEngine;

public class LevelTiming : MonoBehaviour 
{
	private Helecopter m_heleScript;
	private SpriteText 	m_spriteText;
	private string m_bestTime;
	public bool 	m_winningBestTime;
	public bool 	m_besLevelTime;
	public bool 	m_levelNumberFlag = false;
	private int 	m_levelNumber = 0;
	
	public bool m_runningLevelTime;
	public bool m_runningBestTime;
	// Use this for initialization
	void Start () 
	{
		m_heleScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Helecopter>();
		m_spriteText = GetComponent<SpriteText>();
		
		if(m_besLevelTime)
		{
			// Read only once, so this text keeps the best time from when the scene started.
			m_bestTime = string.Format("{0:f2}", StageController.Instance.GetCurrentBestTime());
			
		}

		if(m_levelNumberFlag)
		{
			m_levelNumber = StageController.Instance.GetLevelNumber();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_levelNumberFlag)
		{
			m_spriteText.Text = string.Format("Level: {0}", m_levelNumber + 1);
		}
		else if(m_winningBestTime)
		{
			m_spriteText.Text = string.Format("{0:f2}", StageController.Instance.GetCurrentBestTime());
		}
		else
		{
			if(m_besLevelTime)
			{
				if(!m_runningBestTime)
				{
					m_spriteText.Text = m_bestTime;
				}
				else
				{
					m_spriteText.Text = "Best: " + m_bestTime;
				}
			}
			else
			{
				if(!m_runningLevelTime)
				{
					m_spriteText.Text = m_heleScript.GetLevelTimeString();
				}
				else
				{
					m_spriteText.Text = "Time: " + m_heleScript.GetLevelTimeString();
				}
				
			}
		}
	}
}
