using UnityEngine;

public class StageTextureController : MonoBehaviour {
	int index;
	// Use this for initialization
	void Start () {
		// The parent name must begin with a digit; "3Stage" gives 3, a non-digit gives -1.
		index = (int)char.GetNumericValue(transform.parent.name[0]);
	}
}
