// Stand-ins for the ad, offer and leaderboard services (not the services): they print what they are asked.
using UnityEngine;

public static class AdManager
{
	public static void InitializeAds(float _x, float _y) { Engine.Print(string.Format("ads: init at {0},{1}", _x, _y)); }
	public static void SetHidden(bool _hidden) { Engine.Print("ads: hidden " + _hidden); }
	public static void Resume() { Engine.Print("ads: resume"); }
}

public class TapjoyManagerScript
{
	public static readonly TapjoyManagerScript Instance = new TapjoyManagerScript();
	public void ShowOffer() { Engine.Print("offers: offer wall shown"); }
}

public static class OpenFeintController
{
	public static void ReportScore(int _leaderboard, float _score) { Engine.Print(string.Format("leaderboard {0}: {1:f2}", _leaderboard, _score)); }
}
