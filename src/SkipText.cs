using UnityEngine;

public class SkipText : MonoBehaviour 
{
	public GameObject m_textObj;
	
	private SpriteText m_text;
	
	// Use this for initialization
	void Start () 
	{
		m_text = m_textObj.GetComponent<SpriteText>();
		
		// Counts of two digits shift the text left by 2 units, once at Start. Later changes to the
		// count do not move it.
		if(SkipController.Instance.NumSkips > 9)
		{
			m_text.transform.Translate(Vector3.left * 2);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_text.Text = SkipController.Instance.NumSkips.ToString();
	}
}
