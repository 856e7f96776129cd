using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class NADSManager : MonoBehaviour {
	//Singleton stuff
	private static volatile NADSManager _instance;
	private static object _lock = new object();
	public Texture2D defaultNADSTexture;
	public string nadsIdentifier;
	
	private string result;
	private NADSItem defaultAd;
	public NADSItem[] ads;
	public bool usingDefaultNAD = true;
	
	private NADSManager() {}
	
	public static NADSManager instance {
		get {
			if (_instance == null) {
				Debug.Log("NADSManager does not yet exist, creating...");
				
				lock (_lock) {
					GameObject singleton = new GameObject();
					singleton.AddComponent("NADSManager");
					
					_instance = singleton.GetComponent<NADSManager>();
					singleton.name = _instance.GetType().ToString();						}
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Keeps only the first NADSManager alive: a later copy destroys its own GameObject, and the
	/// survivor persists across scene loads.
	/// </summary>
	void Awake() {
        if (_instance != null && _instance != this)
        {
            // If self is not the _instance and _instance is already setup, destroy self.
            Destroy(gameObject);
            return;
        }

        if (_instance == null) {
			// If _instance is not yet setup, use self as _instance.
			_instance = GetComponent<NADSManager>();
		}
        
        DontDestroyOnLoad(this);
    }
	
	// Use this for initialization
	IEnumerator Start () {
		// Stays as this placeholder until the download below finishes, and is then replaced by the
		// response text.
		result = "Request not complete";
		defaultAd = new NADSItem();
		defaultAd.texture = new Texture2D(512, 256);
		Texture2D[] textures = new Texture2D[1];
		textures[0] = defaultNADSTexture;
		// Copies the default texture into a 512x256 texture with no padding; the returned rect is
		// the region it occupies, stored alongside the texture.
		Rect[] rects = (defaultAd.texture as Texture2D).PackTextures(textures, 0);
		defaultAd.rect = rects[0];
		WWW nadsRequest = new WWW("http://nads.dallavo.com/featureadsurl.php?id="+nadsIdentifier);
		Debug.Log ("Nads request: "+nadsRequest);
		while (!nadsRequest.isDone) {
			yield return nadsRequest;	
		}
		
		result = nadsRequest.text;
		
		TinyXmlReader reader = new TinyXmlReader(result);
		Debug.Log("After reader reader is: "+reader);
		
		ArrayList newAds = new ArrayList();
		
		// Only item tags nested inside feature_ads_response become ads, and each child tag fills
		// one field; a chance that is not numeric text makes Convert.ToInt32 throw, which ends the
		// coroutine before ads is assigned.
		while (reader.Read()) {
			if (reader.isOpeningTag && reader.tagName == "feature_ads_response") {
				while(reader.Read("feature_ads_response")) {
					if (reader.isOpeningTag && reader.tagName == "item") {
						NADSItem item = new NADSItem();
						while(reader.Read("item")) {
							if (reader.isOpeningTag && reader.tagName == "app") {
								item.app = reader.content;
							}
							else if (reader.isOpeningTag && reader.tagName == "app_id") {
								item.app_id = reader.content;
							}
							else if (reader.isOpeningTag && reader.tagName == "image_url") {
								item.image_url = reader.content;
							}
							else if (reader.isOpeningTag && reader.tagName == "click_url") {
								item.click_url = reader.content;
							}
							else if (reader.isOpeningTag && reader.tagName == "chance") {
								item.chance = System.Convert.ToInt32(reader.content);
							}
						}
						// Each item's image is fetched before the next item is parsed, so the
						// images download one after another.
						WWW imageRequest = new WWW("http://nads.dallavo.com/"+item.image_url);
						while (!imageRequest.isDone) {
							yield return nadsRequest; 
						}
						item.texture = new Texture2D(512, 256);
						textures = new Texture2D[1];
						textures[0] = imageRequest.texture;
						rects = (item.texture as Texture2D).PackTextures(textures, 0);
						item.rect = rects[0];
						newAds.Add(item);
					}
				}
			}
		}
		NADSItem[] items = new NADSItem[newAds.Count];
		int i = 0;
		while(i < newAds.Count) {
			items[i] = (NADSItem)newAds[i];
			i++;
		}
		
		// Until this point ads is null, so getAd returns the default ad while the request and
		// parsing are still running.
		ads = items;
	}
	
	public NADSItem getAd() {
		if (ads == null || ads.Length == 0) {
			usingDefaultNAD = true;
			return defaultAd;
		}
		int maxChance = 0;
		foreach (NADSItem a in ads) {
			maxChance += a.chance;
		}
		// This is a weighted pick: with chances 1 and 3, maxChance is 4 and toBeat is 0..3. A
		// value of 0 selects index 0, while 1..3 becomes 0..2 after subtracting 1, which is below
		// 3 and selects index 1.
		int toBeat = UnityEngine.Random.Range(0, maxChance);
		int s = 0;
		while(s < ads.Length && toBeat >= ads[s].chance) {
			toBeat-= ads[s].chance;
			s++;
		}
		usingDefaultNAD = false;
		// With all chances zero, Range(0,0) yields 0 and every ad is skipped, so the first ad is
		// returned.
		if (s < ads.Length) {
			return ads[s];
		}
		else {
			return ads[0];
		}
	}
}
