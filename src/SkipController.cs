/*
 * Singleton that keeps the skip count in memory and in PlayerPrefs under NumberOfSkips.
 */
using UnityEngine;

public sealed class SkipController : DallaVo.SingletonBase<SkipController>
{
	private int m_numSkips = 0;
	/// <summary>
	/// On the first run, marked by no FirstTimePlaying value being saved, the count starts at 3;
	/// later runs load the stored count.
	/// </summary>
	private SkipController()
	{
		// on load need to find out the number of purchases we have
		if(PlayerPrefs.GetString("FirstTimePlaying") == string.Empty)
		{
			NumSkips = 3;
			PlayerPrefs.SetInt("NumberOfSkips", 3);
			PlayerPrefs.SetString("FirstTimePlaying", "0");
		}
		else
		{
			int ns = PlayerPrefs.GetInt("NumberOfSkips");
			NumSkips = ns;
		}
		
		PlayerPrefs.Save();
	}
	
	public int NumSkips
	{ 
		get
		{
			return m_numSkips;
		}
		
		set
		{
			m_numSkips = value;	
		}
	}
	
	public void AddSkips()
	{
		// Sets the count to 10 rather than adding to it, so 2 remaining becomes 10.
		NumSkips = 10;
		PlayerPrefs.SetInt("NumberOfSkips", NumSkips);
	}

	public void UseSkip()
	{
		Debug.Log("USING SKIP: " + NumSkips);
		NumSkips--;
		Debug.Log("USED SKIP: " + NumSkips);
		PlayerPrefs.SetInt("NumberOfSkips", NumSkips);
	}
}
