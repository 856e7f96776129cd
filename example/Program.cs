// The example host: loads LoadLevelScene, runs frames at a fixed rate and reads the player's actions from
// standard input, one a line. PlayerPrefs live in the file named by the first argument.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Player
{
	private bool m_adShown;

	public static void Main(string[] _args)
	{
		Engine.PrefsFile = _args.Length > 0 ? _args[0] : null;
		Player player = new Player();
		player.Launch();
		string line;
		while (!Engine.Quitted && (line = Console.ReadLine()) != null)
			player.Do(line);
		Engine.Quit();
	}

	public void Launch()
	{
		Scenes.Register();
		Engine.Start("LoadLevelScene");
		// The loading scene's frame, which loads the main menu.
		Frames(1);
	}

	public void Do(string _line)
	{
		string[] w = _line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		string rest = _line.Trim().Substring(w[0].Length).Trim();
		switch (w[0])
		{
		case "wait":
			Frames(int.Parse(w[1]));
			break;
		case "hold":
			Hold(w.Skip(1).Take(w.Length - 2), int.Parse(w[w.Length - 1]));
			break;
		case "tap":
			Hold(new[] { rest }, 1);
			break;
		case "touch":
			Engine.Touch(new[] { new Vector2(float.Parse(w[1]), float.Parse(w[2])) });
			Frames(int.Parse(w[3]));
			Engine.Touch(new Vector2[0]);
			break;
		case "answer":
			if (!EtceteraAndroid.Click(rest))
				Engine.Print("no alert shows " + rest);
			Frames(1);
			break;
		case "screen":
			Screen.width = int.Parse(w[1]);
			break;
		case "pause":
		case "resume":
			Engine.Send("OnApplicationPause", w[0] == "pause");
			Frames(1);
			break;
		case "look":
			Look(w.Length > 1 ? w[1] : null);
			break;
		default:
			Engine.Print("unknown action: " + _line);
			break;
		}
	}

	// Keys by name, other names are on-screen buttons; buttons are released over the next two frames.
	void Hold(IEnumerable<string> _names, int _frames)
	{
		List<KeyCode> keys = new List<KeyCode>();
		List<UIButton> buttons = new List<UIButton>();
		foreach (string name in _names)
		{
			KeyCode key;
			if (Enum.TryParse(name, out key))
			{
				keys.Add(key);
				continue;
			}
			UIButton button = Shown(name).Select(o => o.GetComponent<UIButton>()).FirstOrDefault(b => b);
			if (button)
				buttons.Add(button);
			else
				Engine.Print("no button " + name + " shown");
		}
		Engine.Hold(keys);
		buttons.ForEach(b => b.Hold(true));
		Frames(_frames);
		Engine.Hold(new KeyCode[0]);
		buttons.ForEach(b => b.Hold(false));
		if (buttons.Count > 0)
			Frames(2);
	}

	void Frames(int _count)
	{
		for (int i = 0; i < _count && !Engine.Quitted; i++)
		{
			Engine.Step();
			// The feature-ads pick is shown once its list has loaded.
			if (m_adShown)
				continue;
			NADSManager nads = Engine.Objects.Select(o => o.GetComponent<NADSManager>()).FirstOrDefault(n => n && n.ads != null);
			if (nads)
			{
				m_adShown = true;
				NADSItem ad = nads.getAd();
				Engine.Print("feature ad: " + (nads.usingDefaultNAD ? "default" : ad.app + " " + ad.click_url));
			}
		}
	}

	// Objects the player can see: shown under shown parents, with their renderer on.
	static IEnumerable<GameObject> Shown(string _name)
	{
		return Engine.Objects.Where(o => (_name == null || o.name == _name) && o.Visible() && o.renderer && o.renderer.enabled);
	}

	void Look(string _under)
	{
		UIPanelManager panels = Engine.Objects.Select(o => o.GetComponent<UIPanelManager>()).FirstOrDefault(p => p);
		Engine.Print("look: panel " + (panels ? panels.CurrentPanel.name : "none"));
		foreach (GameObject o in Shown(null).Where(o => _under == null || Under(o.transform, _under)))
		{
			SpriteText text = o.GetComponent<SpriteText>();
			PackedSprite sprite = o.GetComponent<PackedSprite>();
			Engine.Print(string.Format("  {0}{1}{2}{3}", o.name, text ? " \"" + text.Text + "\"" : "", sprite ? " <" + sprite.curAnimName + ">" : "", o.tag == "Player" ? " at " + o.transform.position : ""));
		}
	}

	static bool Under(Transform _t, string _name)
	{
		return _t.parent && (_t.parent.name == _name || Under(_t.parent, _name));
	}
}
