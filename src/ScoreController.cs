/*
 * Stores best times and star counts in PlayerPrefs under keys built from the stage name, the level
 * and a suffix; stage S at level 4 uses S4Time and S4Stars. Keys not yet saved read as 0.
 */
using UnityEngine;

public sealed class ScoreController : DallaVo.SingletonBase<ScoreController>
{
	private ScoreController()
	{
	}
	
	public float GetBestTime(string _stageName, int _level)
	{
		return PlayerPrefs.GetFloat(string.Format("{0}{1}Time", _stageName, _level));
	}
	
	public void SetBestTime(string _stageName, int _level, float _time)
	{
		PlayerPrefs.SetFloat(string.Format("{0}{1}Time", _stageName, _level), _time);
	}

	public int GetLevelStars(string _stageName, int _level)
	{
		return PlayerPrefs.GetInt(string.Format("{0}{1}Stars", _stageName, _level));
	}
	
	public void SetNumStars(string _stageName, int _level, int _stars)
	{
		PlayerPrefs.SetInt(string.Format("{0}{1}Stars", _stageName, _level), _stars);
	}
}
