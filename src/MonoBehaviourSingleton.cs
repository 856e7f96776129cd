using UnityEngine;

public class MonoBehaviourSingleton : MonoBehaviour
{
    static MonoBehaviourSingleton mInstance = null;	
	// Use this for initialization
	void Start () {}	
	// Update is called once per frame
	void Update () {}
	
	/// <summary>
	/// First access creates a container GameObject; Awake's DontDestroyOnLoad keeps it across scene
	/// loads.
	/// </summary>
	public static MonoBehaviourSingleton Instance {
		get {
			if(mInstance == null) {
				// Add a singleton script to this gameobject
				mInstance = new GameObject("MonoBehaviourSingleton_ClassContainer").AddComponent<MonoBehaviourSingleton>();
			}
			return mInstance;
		}
	}
	
	void Awake () {
		DontDestroyOnLoad(this);
	}
}
