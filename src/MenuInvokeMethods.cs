/*
 * Handles menu buttons and Android alerts for both the main menu and the in-game panels. It covers
 * level and stage changes, skips, coin and shield purchases, the sound toggle, pausing and banner
 * ads. Scene changes store the target name with SetSceneToLoad and then load "LoadLevelScene".
 * Start caches the current level, stage and panel manager, and SetMenuMethodsStuff must supply the
 * helicopter before the win or lose panel buttons are used. Each alert handler is subscribed to
 * alertButtonClickedEvent just before its alert is shown and removes itself once a button is
 * clicked.
 */
using UnityEngine;
using System.Collections;

public class MenuInvokeMethods : MonoBehaviour
{
	
    private Ending                      m_endingScript      = null;
    private Helecopter                  m_heleScript        = null;
    public GameObject                   m_landingText;
    public string                       m_levelStage;
    public int                          m_levelIdx;

    private GameObject                  m_gameContainer     = null;
    private int                         m_currentLevel;
    private int                         m_currentStageIdx; 
    /// <summary>
    /// Index of the last level, one less than MaxLevelnum.
    /// </summary>
    private int                         m_maxLevel;
    private string                      m_currentStageName;
    public bool                         m_Landing;

    private float                       m_rotateX;
    private float                       m_rotateY;
    private float                       m_origRotation;

    public GameObject                   m_loadingImage;
    private bool                        m_bubbleBought;

    public GameObject                   m_panelManagerObj;
    private UIPanelManager              m_panelManager;

    public GameObject                   m_playerAccountObj; 
    private SpriteText                  m_playerAccount;
    public GameObject                   m_ChangeStageAnim;

    public UIButton                     m_soundOnButton;
    public UIButton                     m_soundOffButton;
    public UIScrollList                 m_stageScroll;

    public SocialMediaScript            m_social;

    public GameObject                   m_topBanner;
    // Use this for initialization
    void Start () 
    {
        m_currentLevel      =   StageController.Instance.CurrentLevel;
        m_currentStageName  =   StageController.Instance.GetCurrentStageName(); 
        m_maxLevel          =   StageController.Instance.MaxLevelnum - 1;
        m_currentStageIdx   =   StageController.Instance.CurrentStage;
        m_bubbleBought      =   DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("BubbleShield").purchased;
        m_panelManager      =   m_panelManagerObj.GetComponent<UIPanelManager>();
        if(m_playerAccountObj){
            m_playerAccount     =   m_playerAccountObj.GetComponent<SpriteText>();
        }
        // Accelerometer x reading taken when the scene starts.
        m_origRotation      =   Input.acceleration.x;

        if(m_ChangeStageAnim){
            m_ChangeStageAnim.GetComponent<PackedSprite>().PlayAnim(StageController.Instance.CurrentStage);
        }
        if(m_topBanner){
            foreach (Transform child in m_topBanner.transform)
            {
                child.renderer.enabled = false;
            }
        }
        // Time.timeScale persists across scene loads, so a game left paused at 0 would otherwise
        // stay frozen.
        if(Time.timeScale < 1.0f){
            Time.timeScale = 1.0f;
        }
        if (StageController.Instance.GetSceneToLoad() == "MainMenu")
        {
            DestroyAd();
        }
    }

    void Awake(){
        // When heading to the main menu, the banner is hidden now and hidden again one second
        // later by DestroyAds.
        if (StageController.Instance.GetSceneToLoad() == "MainMenu")
        {
            DestroyAd();
            // Started by name, so the string must match the coroutine method.
            StartCoroutine("DestroyAds");
        }
    }

    IEnumerator DestroyAds()
    {
        yield return new WaitForSeconds(1.0f);
        Debug.Log("Off to destroy ad in co routine");
        DestroyAd();
    }

    public void ShareIngameEmail()
    {
        // Passes the stage name, the current level index and the best time, all converted to
        // strings.
        m_social.GameShareEmail(StageController.Instance.GetCurrentStageName(), StageController.Instance.CurrentLevel.ToString(), StageController.Instance.GetCurrentBestTime().ToString());
    }

    public void SetMenuMethodsStuff(GameObject _container, Helecopter _hele, Ending _ending)
    {
        m_gameContainer     =   _container;
        m_heleScript        =   _hele;
        m_endingScript      =   _ending;
    }

    /// <summary>
    /// Returns to the win or lose panel according to the helicopter's WinScreen flag; this needs
    /// SetMenuMethodsStuff to have been called.
    /// </summary>
    public void CloseButton(){
        m_panelManager.DismissImmediate();
        if (m_heleScript.WinScreen)
        {
            m_panelManager.BringIn("WinPanal");
        }
        else
        {
            m_panelManager.BringIn("LosePanal");
        }
    }
    // Update is called once per frame
    void Update () 
    {
        if(m_loadingImage){
            m_loadingImage.active = false;
        }
        if (Input.GetKeyDown(KeyCode.Escape)){
            // Escape (the Android back key) asks to quit on the main menu; elsewhere it steps back
            // a panel unless CheckPanelTracing refuses.
            if(m_panelManager.CurrentPanel.name == "MainMenu"){
                EtceteraAndroidManager.alertButtonClickedEvent += QuitAppButton;
                EtceteraAndroid.showAlert ("Quit App", "Would you like to quit the game?", "Yes", "No");
            }
            if(CheckPanelTracing(m_panelManager.GetPrevPanelName()) && m_panelManager.CurrentPanel.name != "MainMenu"){
                m_panelManager.MoveBack();
            }
        }
        
        if (m_soundOnButton && m_soundOffButton)
        {
            // GetInt returns 0 for a missing key, so sound counts as off until set. The visible
            // button offers the opposite state: sound on shows the off button.
            bool soundOn = PlayerPrefs.GetInt("SoundOn") != 0;
            if (soundOn)
            {
                m_soundOnButton.gameObject.active = false;
                m_soundOffButton.gameObject.active = true;
            }
            else
            {
                m_soundOnButton.gameObject.active = true;
                m_soundOffButton.gameObject.active = false;
            }
        }
	}

    /// <summary>
    /// Returns false only for "GamePanel", so back never steps into gameplay; "MainMenu" also hides
    /// the banner before allowing the move.
    /// </summary>
    bool CheckPanelTracing(string name){
        switch(name){
            case "GamePanel":
                return false;
            case "MainMenu":
                DestroyAd();
                break;
            default:
                return true;
        }
        return true;
    }

    public void StageSelect()
    {
        CreateAd();
        // Opens the stage scroll list at item 1.
        m_stageScroll.ScrollToItem(1, 0f);
    }

    /// <summary>
    /// Same panel choice as CloseButton, based on the helicopter's WinScreen flag.
    /// </summary>
    public void BackButton()
    {
        m_panelManager.DismissImmediate();
        if (m_heleScript.WinScreen)
        {
            m_panelManager.BringIn("WinPanal");
        }
        else
        {
            m_panelManager.BringIn("LosePanal");
        }
    }

    void MainMenu()
    {
		StageController.Instance.SetSceneToLoad("MainMenu");
        Application.LoadLevel("LoadLevelScene");
    }

	void MainMenuPritevio()
	{
		Application.LoadLevel("MainMenu 1");
	}
	
	void DebugNextLevel()
	{
		// Alternates between scene indices 0 and 1: index 0 loads 1, and any other index loads 0.
		if (Application.loadedLevel < 1)
		{
			Application.LoadLevel( Application.loadedLevel + 1 );
		}
		else
		{
			Application.LoadLevel( 0 );
		}
	}

    void NextLevel()
    {
        // Scene names use the stage name plus a 1-based number, so from level index 2 the index
        // becomes 3 and scene "<stage>4" loads. At the last level the stage-change panel is shown
        // instead.
        if (m_currentLevel < m_maxLevel)
        {
            Debug.Log("CurrentLevel:  " + m_currentLevel + " Max Level: " + m_maxLevel);
            StageController.Instance.CurrentLevel = m_currentLevel + 1;
            StageController.Instance.SetSceneToLoad( string.Format("{0}{1}", m_currentStageName, m_currentLevel + 2 ));
            Application.LoadLevel("LoadLevelScene");
        }
        else
        {
            NextStage();
        }
    }

    void NextStage()
    {
        m_panelManager.DismissImmediate();
        m_panelManager.BringIn("ChangeStage");
    }

    void SkipLevel()
    {
        if (DallaVo.SingletonBase<SkipController>.Instance.NumSkips > 0)
        {
            EtceteraAndroidManager.alertButtonClickedEvent += useSkipAlertButtonClicked;
            // Buttons are "Cancel" and "Skip level"; useSkipAlertButtonClicked matches the clicked
            // title.
            EtceteraAndroid.showAlert("Stuck on this level?", string.Format("Would you like to use a skip? You have {0} remaining.", DallaVo.SingletonBase<SkipController>.Instance.NumSkips), "Cancel", "Skip level");
            FlurryAndroid.logEvent(string.Format("Skipping level{0} on {1}", StageController.Instance.CurrentLevel, StageController.Instance.GetCurrentStageName()) );
		}
        else
        {
            EtceteraAndroidManager.alertButtonClickedEvent += buySkipAlertButtonClicked;
            EtceteraAndroid.showAlert("Buy Skips", "Purchase 10 Skips?", "Cancel", "Continue");
            FlurryAndroid.logEvent("Trying to skip level with no skips left");
        }
    }

    public void buySkipAlertButtonClicked(string obj)
    {
        if (obj == "Continue")
        {
            // After confirmation, starts the skip purchase and shows the spinner.
            PurchaseManager.Instance.Purchase(PurchaseManager.Instance.productIdentifierSkip);
            StartCoroutine("ShowSpinner");
        }
        EtceteraAndroidManager.alertButtonClickedEvent -= buySkipAlertButtonClicked;
    }

    // Coin shop buttons, one per pack.
    void Buy10ThousandCoins()
    {
        BuyCoins(PurchaseManager.Instance.productIdentifier10ThousandCoins);
    }

    void Buy75ThousandCoins()
    {
        BuyCoins(PurchaseManager.Instance.productIdentifier75ThousandCoins);
    }

    void Buy200ThousandCoins()
    {
        BuyCoins(PurchaseManager.Instance.productIdentifier200ThousandCoins);
    }

    void Buy1MillionCoins()
    {
        BuyCoins(PurchaseManager.Instance.productIdentifier1Million);
    }

    /// <summary>
    /// Shared by the coin pack buttons: starts the store purchase for the given product and then
    /// shows the spinner.
    /// </summary>
    void BuyCoins(string _product)
    {
        PurchaseManager.Instance.Purchase(_product);
        StartCoroutine("ShowSpinner");
    }

    IEnumerator ShowSpinner()
    {
        // The spinner appears after a 0.2 second delay.
        yield return new WaitForSeconds(0.2f);
        PurchaseManager.Instance.ShowSpinner();
    }

    public void useSkipAlertButtonClicked(string obj)
    {
        if (obj == "Skip level")
        {
            Debug.Log("Pressed the skip button");
            // Spends a skip, unlocks the next level if one exists, then NextLevel loads it or
            // offers the next stage.
            DallaVo.SingletonBase<SkipController>.Instance.UseSkip();
            if (StageController.Instance.CurrentLevel + 1 < StageController.Instance.MaxLevelnum)
            {
                StageController.Instance.UnlockLevel(StageController.Instance.CurrentStage, StageController.Instance.CurrentLevel + 1);
            }
            NextLevel();
        }
        EtceteraAndroidManager.alertButtonClickedEvent -= useSkipAlertButtonClicked;
    }

    void GoToNextStage()
    {
        // Unlocks and enters level index 0 of the next stage, loading scene "<stage>1"; past the
        // last stage it returns to the main menu.
        if (m_currentStageIdx + 1 < StageController.Instance.MaxStage)
        {
            StageController.Instance.UnlockStage(m_currentStageIdx + 1);
            StageController.Instance.CurrentStage = m_currentStageIdx + 1;
            StageController.Instance.CurrentLevel = 0;
            m_currentStageName = StageController.Instance.GetCurrentStageName();
            StageController.Instance.SetSceneToLoad(string.Format("{0}{1}", m_currentStageName, 1));
            Application.LoadLevel("LoadLevelScene");
        }
        else
        {
			StageController.Instance.SetSceneToLoad("MainMenu");
            Application.LoadLevel("LoadLevelScene");
        }
    }

    void TryAgain()
    {
		FlurryAndroid.logEvent(string.Format("Try again on level {0} stage {1}", StageController.Instance.CurrentLevel, StageController.Instance.GetCurrentStageName()));
        Application.LoadLevel("LoadLevelScene");
    }

    void Pause()
    {
        // At timeScale 0, Update still runs but Time.deltaTime is zero, so time-scaled motion
        // stops; Unpause restores 1.
        Time.timeScale = 0.0f;
    }

    void Unpause()
    {
        Time.timeScale = 1.0f;
    }

    void BuyBubble()
    {


        // The shield costs 400 coins: the item is marked purchased, the coins are removed, and the
        // player returns to the win or lose panel.
        if (DallaVo.CurrencyManager.CanSpendCurrency(400))
        {

            DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("BubbleShield").purchased = true;
            DallaVo.CurrencyManager.RemoveCurrency(400);

            m_panelManager.Dismiss();
            if(m_heleScript.WinScreen){
                m_panelManager.BringIn("WinPanal");
            }else{
                m_panelManager.BringIn("LosePanal");
            }
        }
        else
        {
            // Without enough coins, the alert offers "Buy coins", which opens the coin shop in
            // NotEnoughAlertButton.
            EtceteraAndroidManager.alertButtonClickedEvent += NotEnoughAlertButton;
            EtceteraAndroid.showAlert("Not enough coins", "You need more coins to buy this item.\nPlay through or visit the Coin Shop to get more!", "Cancel", "Buy coins");
            return;
        }
    }

    public void NotEnoughAlertButton(string obj)
    {
        if (obj == "Buy coins")
        {
            m_panelManager.DismissImmediate();
            m_panelManager.BringIn("CoinShop");
        }
        EtceteraAndroidManager.alertButtonClickedEvent -= NotEnoughAlertButton;
    }

    public void QuitAppButton(string obj)
    {
        if (obj == "Yes")
        {
            Application.Quit();
        }
        EtceteraAndroidManager.alertButtonClickedEvent -= QuitAppButton;
    }

    void BringinBubble()
    {
        m_panelManager.Dismiss();
        m_panelManager.BringIn("BuyBubble");
        // Shows the current coin balance on the shield panel.
        m_playerAccount.Text = DallaVo.CurrencyManager.GetCurrency().ToString();
    }

	void CreateAd()
	{
        // Shows the "iPadAd" child and hides "iPhoneAd" before showing and resuming the ad banner.
        if (m_topBanner)
        {
            Debug.Log("Creating top banner");
            foreach (Transform child in m_topBanner.transform)
            {
                if (child.name == "iPadAd")
                {
                    child.renderer.enabled = true;
                }
                if (child.name == "iPhoneAd")
                {
                    child.renderer.enabled = false;
                }
            }
        }
        AdManager.InitializeAds(0f, 0f);
        AdManager.SetHidden(false);
        AdManager.Resume();
    }

    void DestroyAd()
    {
        // Hides every child of the banner object and the ad itself.
        if (m_topBanner)
        {
            foreach (Transform child in m_topBanner.transform)
            {
                child.renderer.enabled = false;
            }
        }
        AdManager.SetHidden(true);
	}

	void SwitchSounds()
	{
		// Flips the flag between 0 and 1; since a missing key reads 0, the first toggle turns
		// sound on.
		if(PlayerPrefs.GetInt("SoundOn") == 0) {
			PlayerPrefs.SetInt("SoundOn",1);
		}
		else{
			PlayerPrefs.SetInt("SoundOn",0);
		}
	}

    //Flurry stuff
    void PressedHotShop()
    {
        // Each shop and leaderboard handler logs a Flurry event; the Menu variants and the
        // leaderboard handler also show the banner first.
        FlurryAndroid.logEvent("Pressed the Hot shop button");
    }
    void PressedHotShopMenu()
    {
        CreateAd();
        FlurryAndroid.logEvent("Pressed the Hot shop button");
    }
    void PressedCoinShop()
    {
        FlurryAndroid.logEvent("Pressed the coin shop button");
    }
    void PressedCoinShopMenu()
    {
        CreateAd();
        FlurryAndroid.logEvent("Pressed the coin shop button");
    }
    void PressedCopterShop()
    {
        FlurryAndroid.logEvent("Pressed the copter shop");
    }
    void PressedCopterShopMenu()
    {
        CreateAd();
        FlurryAndroid.logEvent("Pressed the copter shop");
    }
    void PressedLeaderboards()
    {
        CreateAd();
        FlurryAndroid.logEvent("Pressed the leaderboard");
    }
    void TapJoyButton()
    {
        // Opens the Tapjoy offer wall.
        TapjoyManagerScript.Instance.ShowOffer();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Outside the main menu, leaving the app opens the Options panel and freezes time.
            if (StageController.Instance.GetSceneToLoad() != "MainMenu")
            {
                m_panelManager.DismissImmediate();
                m_panelManager.BringInImmediate("Options");
                Pause();
            }
        }
    }
}
