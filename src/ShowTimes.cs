/*
 * Each call switches every child LevelSelect between showing best times and level numbers; the
 * first call shows times.
 */
using UnityEngine;

public class ShowTimes : MonoBehaviour 
{
	private int m_timeIdx = 0;
	
	public void ShowTime()
	{
		foreach(Transform child in transform)
		{
			switch(m_timeIdx)
			{
			case 0:
				child.gameObject.GetComponent<LevelSelect>().SetTextFlag(true);
				break;
			case 1:
				child.gameObject.GetComponent<LevelSelect>().SetTextFlag(false);
				break;
			}
		}
		
		if(m_timeIdx == 0)
		{
			m_timeIdx = 1;
		}
		else
		{
			m_timeIdx = 0;
		}
	}
}
