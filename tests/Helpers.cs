using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in, PlayerPrefs and the singletons are shared: tests run one at a time from a reset.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	// A fresh start: nothing saved but what the test sets before Launch.
	public static void Reset()
	{
		Engine.Reset();
		foreach (Type t in typeof(Helecopter).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType))
			t.BaseType.GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	public static Player Launch()
	{
		Player player = new Player();
		player.Launch();
		return player;
	}

	public static Player Menu(params string[] _actions)
	{
		Reset();
		Player player = Launch();
		foreach (string action in _actions)
			player.Do(action);
		return player;
	}

	// Loads a level as LevelSelect does, zero-based.
	public static Player Level(int _stage, int _level, Player _player = null)
	{
		if (_player == null)
			Reset();
		Player player = _player ?? Launch();
		StageController.Instance.CurrentStage = _stage;
		StageController.Instance.CurrentLevel = _level;
		StageController.Instance.SetSceneToLoad(Scenes.Stages[_stage] + (_level + 1));
		Application.LoadLevel("LoadLevelScene");
		player.Do("wait 4");
		return player;
	}

	public static T Find<T>() where T : Component
	{
		return Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c);
	}

	public static GameObject Named(string _name)
	{
		return Engine.Objects.FirstOrDefault(o => o.name == _name);
	}

	// Lifts clear of the rock and flies on at this speed with no fall, so the time is 178 / speed.
	public static void FlyToEnd(Player _player, float _speed)
	{
		Helecopter heli = Find<Helecopter>();
		heli.m_fallSpeed = 0.0f;
		heli.m_forwardSpeed = _speed;
		_player.Do("hold Space D 30");
		_player.Do("hold D 900");
	}

	public static bool Printed(string _text)
	{
		return Engine.Output.Any(l => l.Contains(_text));
	}

	public static string Panel()
	{
		return Find<UIPanelManager>().CurrentPanel.name;
	}
}
