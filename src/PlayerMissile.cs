using UnityEngine;

public class PlayerMissile : MonoBehaviour 
{
	private bool m_armed;
	
	public void FireRocket()
	{
		m_armed = true;
	}
	
	// An armed rocket that meets a baddie destroys it and itself.
	void OnTriggerEnter(Collider _other)
	{
		if(m_armed && _other.gameObject.tag == "Baddie")
		{
			Destroy(_other.gameObject);
			Destroy(gameObject);
		}
	}
}
