/*
 * Handles in-app purchases through the Android billing plugin and grants what was bought. Instance
 * builds a persistent GameObject that carries this manager and the billing components, and Start
 * initializes billing and subscribes the result handlers. Purchase remembers the product id and
 * sends the request. On success, purchaseSucceededEvent maps that remembered id to coins, skips or
 * a full stage unlock, then records in PlayerPrefs that a purchase was made.
 */
using UnityEngine;
using DallaVo;

public class PurchaseManager : MonoBehaviour {
	
	static PurchaseManager mInstance = null;
	static object _lock = new object();
	
	/// <summary>
	/// Holds the id between Purchase and the success callback, which reads it instead of the
	/// callback message; it is empty again after a grant.
	/// </summary>
	string currentProductToBuy = string.Empty;
	
	/// <summary>
	/// The success switch matches these values as literals, so changing an id here needs the
	/// matching case changed too.
	/// </summary>
	public readonly string productIdentifierSkip = "10skips";
	public readonly string productIdentifier10ThousandCoins = "10000coins";
	public readonly string productIdentifier75ThousandCoins = "75000coins";
	public readonly string productIdentifier200ThousandCoins = "200000coins";
	public readonly string productIdentifier1Million = "1000000coins";
	public readonly string productIdentifierStageUnlock = "stagesunlocked";
	
	public IABAndroidManager storeKitManager;
	public IABAndroidEventListener storeKitEventListener;
	
	bool IABavailable = false;
	public bool purchasedIAPBefore = false;
	
	void Start() {
		Debug.Log("Purchase Manager Started");
		IABAndroid.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
		IABAndroid.startCheckBillingAvailableRequest();
		IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent += purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
		// Purchase sends nothing until this callback has set IABavailable.
		IABAndroidManager.billingSupportedEvent += delegate(bool x) { IABavailable = true; };
		
		string adBoughtString = PlayerPrefs.GetString("BoughtAds");
		// Becomes true once any purchase has succeeded, since the success handler stores "Bought"
		// under this key.
		purchasedIAPBefore = adBoughtString != null && adBoughtString.Length > 0;
	}
	
	void OnDestroy() {
		IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent -= purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
	}

	void purchaseSucceededEvent( string message ) {
		FlurryAndroid.logEvent(string.Format("Bought {0}",currentProductToBuy));
		// An id with no case grants nothing, but it is still logged and still marks a purchase as
		// made.
		switch(currentProductToBuy){
			case "10skips":
				SkipController.Instance.AddSkips();
				break;
			case "10000coins":
				CurrencyManager.AddCurrency(10000);
				break;
			case "75000coins":
				CurrencyManager.AddCurrency(75000);
				break;
			case "200000coins":
				CurrencyManager.AddCurrency(200000);
				break;
			case "1000000coins":
				CurrencyManager.AddCurrency(1000000);
				break;
			case "stagesunlocked":
				StageController.Instance.UnlockAllStages();
				break;
		}
		currentProductToBuy = string.Empty;
		
		purchasedIAPBefore = true;
		PlayerPrefs.SetString("BoughtAds", "Bought");
		PlayerPrefs.Save();
	}
	
	void purchaseCancelledEvent( string message ) {
		EtceteraAndroid.showAlert("Purchase","Purchase cancelled ","Ok");
	}
	
	void purchaseRefundedEvent( string message ) {
		EtceteraAndroid.showAlert("Purchase", "Purchase refunded", "Ok");
	}
	
	void purchaseFailedEvent( string message ) {
		EtceteraAndroid.showAlert("Purchase", "Purchase failed!", "Ok");
	}
	
	public static PurchaseManager Instance {
		get {
			if(mInstance == null) {
				// Creation adds the billing manager and listener components to the same object as
				// this manager.
				lock(_lock) {
					Debug.Log("Purchase Manager Created");
					GameObject singleton = new GameObject("PurchaseManager_ClassContainer");
					mInstance = singleton.AddComponent<PurchaseManager>();
					mInstance.storeKitManager = singleton.AddComponent<IABAndroidManager>();
					mInstance.storeKitEventListener = singleton.AddComponent<IABAndroidEventListener>();
				}
			}
			return mInstance;
		}
	}
	
	public void ShowSpinner() {
		showActivityView = true;
	}
	
	public string PriceWithCurrencySymbol(string _productName){
		return string.Empty;
	}
	
	public void Purchase(string _productName){
		// Without billing support, the request is dropped and only PlayerPrefs is flushed.
		if(IABavailable){
			currentProductToBuy = _productName;
			IABAndroid.purchaseProduct(_productName);
		}
		else{
			PlayerPrefs.Save();
		}
	}
	
	public string Price(string _productName){
		return "...";
	}
	
	bool showActivityView = false;
	bool hideActivityView = false;
	
	void Awake() {
		// Keeps the manager and its billing components alive across scene loads.
		DontDestroyOnLoad(this);
	}
	
}
