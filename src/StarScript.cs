/*
 * Spins its object one full turn per second about its local up axis.
 */
using UnityEngine;

public class StarScript : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		transform.Rotate(Vector3.up, 360.0f * Time.deltaTime);
	}
	
	public void CollectStar(){
		
	}
}
