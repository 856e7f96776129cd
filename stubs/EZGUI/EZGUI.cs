// Stand-in for the EZGUI user-interface package (outside code): the members that the scripts call, and the
// press and release that the host gives a button. Panels are a manager's child objects, found by name.
using System.Collections.Generic;
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
	private GameObject m_current;
	private List<GameObject> m_history = new List<GameObject>();

	public GameObject CurrentPanel { get { return m_current; } }

	// The first panel is shown at the start and the others are put away.
	void Start()
	{
		if (m_current == null)
			m_current = transform.GetChild(0).gameObject;
		foreach (Transform panel in transform)
			panel.gameObject.active = panel.gameObject == m_current;
	}

	public void BringIn(string _panelName)
	{
		foreach (Transform panel in transform)
			if (panel.name == _panelName)
			{
				if (m_current && m_current != panel.gameObject)
				{
					m_history.Add(m_current);
					m_current.active = false;
				}
				m_current = panel.gameObject;
				m_current.active = true;
				Engine.Print("panel: " + _panelName);
			}
	}

	public void BringInImmediate(string _panelName) { BringIn(_panelName); }

	public void Dismiss()
	{
		m_current.active = false;
	}

	public void DismissImmediate() { Dismiss(); }

	public void MoveBack()
	{
		if (m_history.Count == 0)
			return;
		m_current.active = false;
		m_current = m_history[m_history.Count - 1];
		m_history.RemoveAt(m_history.Count - 1);
		m_current.active = true;
		Engine.Print("panel: " + m_current.name);
	}

	public string GetPrevPanelName()
	{
		return m_history.Count > 0 ? m_history[m_history.Count - 1].name : "";
	}
}

// A tap is ACTIVE while down, PRESSED once on release, then NORMAL. The release invokes methodToInvoke on
// scriptWithMethodToInvoke and brings in panelToBringIn, as EZGUI's buttons and panel buttons do.
public class UIButton : MonoBehaviour
{
	public enum CONTROL_STATE { NORMAL, ACTIVE, PRESSED }

	public CONTROL_STATE controlState = CONTROL_STATE.NORMAL;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public string panelToBringIn;
	private bool m_down;

	public void SetControlState(CONTROL_STATE _state) { controlState = _state; }

	// The host's finger on the button.
	public void Hold(bool _down) { m_down = _down; }

	void Update()
	{
		if (m_down)
			controlState = CONTROL_STATE.ACTIVE;
		else if (controlState == CONTROL_STATE.ACTIVE)
		{
			controlState = CONTROL_STATE.PRESSED;
			if (scriptWithMethodToInvoke && methodToInvoke != "")
				Engine.Call(scriptWithMethodToInvoke, methodToInvoke);
			if (panelToBringIn != null)
				GameObject.FindGameObjectWithTag("PanelManager").GetComponent<UIPanelManager>().BringIn(panelToBringIn);
		}
		else
			controlState = CONTROL_STATE.NORMAL;
	}
}

public class UIActionBtn : UIButton
{
	public float width;
	public float height;
}

public class UIScrollList : MonoBehaviour
{
	public void ScrollToItem(int _index, float _scrollTime)
	{
		Engine.Print(string.Format("list {0}: item {1}", name, _index));
	}
}

public class SpriteText : MonoBehaviour
{
	public string Text = "";
}

public class PackedSprite : MonoBehaviour
{
	public string curAnimName = "";

	public void PlayAnim(int _index) { curAnimName = _index.ToString(); }
	public void PlayAnim(string _name) { curAnimName = _name; }
}
