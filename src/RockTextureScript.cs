using UnityEngine;

public class RockTextureScript : MonoBehaviour {
	public Shader _shader;
	public Texture _topTexture;
	public Texture _sideTexture;
	public Texture _frontTexture;
	// Use this for initialization
	void Start () 
	{
		// The texture tiles once per 4 units of scale, so a localScale.x of 8 gives 2 repeats
		// across.
		float scaleX = transform.localScale.x/4.0f;
		float scaleY = transform.localScale.y/4.0f;
		float scaleZ = transform.localScale.z/4.0f;
		
		// The child order is fixed: front, back, right, left, top, bottom. Reordering the children
		// puts textures on the wrong faces.
		Transform front = transform.GetChild(0);
		Transform back = transform.GetChild(1);
		Transform right = transform.GetChild(2);
		Transform left = transform.GetChild(3);
		Transform top = transform.GetChild(4);
		Transform bottom = transform.GetChild(5);
		
		//Calculate the new collider size based on the scale factor of the mesh
		//Just a warning, this only works if you scale your terrain with the scale value, and not the mesh vertices.
		//Scaling the vertices causes the centered terrain middle pivot to correspond incorrectly with the changed mesh vertices.
		//Mesh Sizes  
		var sizeX = front.renderer.bounds.size.x/collider.bounds.size.x;
		// Both bounds are in world space, so the scale cancels out. A face 8 units wide on a
		// collider 8 units wide gives 1. These are read before the collider is resized below.
		var sizeY = front.renderer.bounds.size.y/collider.bounds.size.y;
		var sizeZ = top.renderer.bounds.size.z/collider.bounds.size.z;
		
		//Set Scale of Top and Bottom
		top.renderer.material.SetTextureScale("_MainTex", new Vector2(scaleX,scaleZ));
		bottom.renderer.material.SetTextureScale("_MainTex", new Vector2(scaleX,scaleZ));
		
		//Set Texture of Top and Bottom
		top.renderer.material.mainTexture = _topTexture;
		bottom.renderer.material.mainTexture = _topTexture;
		
		//Set Scale of Sides
		left.renderer.material.SetTextureScale("_MainTex", new Vector2(scaleZ,scaleY));
		right.renderer.material.SetTextureScale("_MainTex", new Vector2(scaleZ,scaleY));
		
		//Set Texture of Sides
		left.renderer.material.mainTexture = _sideTexture;
		right.renderer.material.mainTexture = _sideTexture;
		
		//Set Scale of Front and Back
		front.renderer.material.SetTextureScale("_MainTex", new Vector2(scaleX,scaleY));
		back.renderer.material.SetTextureScale("_MainTex", new Vector2(scaleX,scaleY));

		//Set Texture of Front and Back
		front.renderer.material.mainTexture = _frontTexture;
		back.renderer.material.mainTexture = _frontTexture;

		
		//Set Collider of component based on new scale
		GetComponent<BoxCollider>().size = new Vector3(sizeX,sizeY,sizeZ);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
