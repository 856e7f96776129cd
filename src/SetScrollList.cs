/*
 * On start, finds the child scroll list and scrolls it to item 1 over 0.1 seconds; Scroll makes
 * the same move instantly after a 0.1-second wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SetScrollList : MonoBehaviour 
{
	private UIScrollList m_scrollList;
	
	// Use this for initialization
	void Start () 
	{
		m_scrollList = gameObject.GetComponentInChildren<UIScrollList>();
		Debug.Log("List: " + m_scrollList);
		m_scrollList.ScrollToItem( 1, 0.1f );
		Debug.Log("Setting Scroll list item ");
	}
	
	IEnumerator Scroll()
	{
		yield return new WaitForSeconds(0.1f);
		m_scrollList = gameObject.GetComponentInChildren<UIScrollList>();
		Debug.Log("List: " + m_scrollList);
		m_scrollList.ScrollToItem(1, 0.0f);
	}
	
}
