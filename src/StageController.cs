using UnityEngine;

public class StageController : MonoBehaviour {
	
	static StageController mInstance = null;
	
	// Stages, levels and their unlocked states
	public struct Stage
	{
		public bool unlocked;
		public bool levelDataPopulated;  // just a flag to say if we should be reloading the states of the levels from PlayerPrefs
		public bool[] levelUnlocked;
		public int numberOfLevels;
		public string name;
	}
	
	// Property to get the maximum stage number
	private int maxAvailableStage = 4;
	public int MaxStage {
		get {return maxAvailableStage;}
	}
	
	private Stage[] stages;
	private int currentStage = 0;
	private int currentLevel = 0;
	private int maxLevel = 0;
	private int numberOfStages = 6;  
	private string sceneToLoad;
	
	private int coinsEarnedThisLevel;
	
	// Property to get the current stage
	public int CurrentStage{
		get {return currentStage;}
		set {currentStage = value;}	
	}
	
	// Property to get the current level
	public int CurrentLevel{
		get {return currentLevel;}
		set {currentLevel = value;}	
	}
	
	// Property to get the maximum level
	public int MaxLevelnum{
		get {return maxLevel;}
		set {maxLevel = value;}	
	}
	
	// Access the current stage
	public Stage AccessCurrent
	{
		get 
		{
			return stages[currentStage];
		}
	}
	
	// Gets the stage at the given index
	public Stage Access(int index)
	{
		if(index < numberOfStages) {
			return stages[index];
		}
		else {
			throw new System.Exception("Sorry but a course at this index does not exist");
		}
	}
	
	// Load the stage states from PlayerPrefs
	void EarlyStart() {
		sceneToLoad = "MainMenu";
		// get what we have for the stages being unlocked
		string stagesUnlocked = PlayerPrefs.GetString("StageController_StagesUnlocked");
		if(stagesUnlocked == null) {
			// Shouldn't be needed, but just in case
			stagesUnlocked = "100100";
		}
		
		// If we don't have one for each stage, pad the end with something
		if(stagesUnlocked.Length != numberOfStages) {
			char[] stageString = new char[numberOfStages]; // create an array to store the new string
			string extendString = "100100";
			for(int i = 0; i < numberOfStages; i++) {
				if(i < 3 && stagesUnlocked.Length > 0) {
					stageString[i] = stagesUnlocked[i];
				}
				else { // Use the default
					stageString[i] = extendString[i];
				}
			}
			// convert our new array to a usable string
			stagesUnlocked = new string(stageString);
		}
		
		// set up our stage with some default data
		stages = new Stage[numberOfStages];
		string[] stageNames = {"City","Jungle","Country","CityBonus","Desert","Moon"};
		for(int i = 0; i < numberOfStages; i++)
		{
			stages[i].unlocked = stagesUnlocked[i] == '1' ? true : false;
			stages[i].numberOfLevels = 21;
			stages[i].name = stageNames[i];
			// don't set the levelUnlocked[] here
			// in case a new stage is added later, we want those new levels to become unlocked 
			// by default
		}
		maxLevel = 21;
		// Check if we've unlocked all stages using IAP
		if(PlayerPrefs.GetString("UnlockedAllStages") != null && PlayerPrefs.GetString("UnlockedAllStages").Length > 0){
			UnlockAllStages();	
		}
		
		
		// Check if any of the stage was unlocked 
		if(stagesUnlocked[1] == '0' || stagesUnlocked[2] == '0') {
			char[] stageString = stagesUnlocked.ToCharArray();
			// Start at 1 because we need to check to see if we have played the other stages
			for(int i = 1; i < 3; i++) {
				CurrentStage = i;
				for(int t = 0; t < maxLevel; t++) {
					if(GetBestTime(t) > 0.0f) {
						stageString[i] = '1';
						stages[i].unlocked = true;
						break;
					}
				}
			}
			CurrentStage = 0;
			stagesUnlocked = new string(stageString);
		}
		
		
		
		PlayerPrefs.SetString("StageController_StagesUnlocked",stagesUnlocked);
	}
	
	
	public void NextLevel() {
		currentLevel = currentLevel < maxLevel - 1 ? currentLevel+1 : 0;
		UnlockLevel(currentStage, currentLevel);
	}
	
	/********** STAGE FUNCTIONS *************/
	public void UnlockStage(int stageIndex)
	{
		if(stageIndex >= 0 && stageIndex < numberOfStages) {
			if(stages[stageIndex].unlocked == false) {
				// we have updated this stage, so store the results
				
				stages[stageIndex].unlocked = true;	
			
				char[] stageString = new char[numberOfStages];
				for(int i = 0; i < numberOfStages; i++) {
					stageString[i] = stages[i].unlocked ? '1' : '0'; 
				}
				PlayerPrefs.SetString("StageController_StagesUnlocked",new string(stageString));
			}
		}
		else {
			throw new System.Exception("The specified stage does not exist.");
		}
	}
	
	public void LockStage(int stageIndex)
	{
		if(stageIndex >= 0 && stageIndex < numberOfStages) {
			if(stages[stageIndex].unlocked == true) {
				// we have updated this stage, so store the results
				
				stages[stageIndex].unlocked = false;	
			
				char[] stageString = new char[numberOfStages];
				for(int i = 0; i < numberOfStages; i++) {
					stageString[i] = stages[i].unlocked ? '1' : '0'; 
				}
				PlayerPrefs.SetString("StageController_StagesUnlocked",new string(stageString));
			}
		}
		else {
			throw new System.Exception("The specified stage does not exist.StageIndex:" + stageIndex);
		}
	}
	
	/********** LEVEL FUNCTIONS *************/
	public void UnlockLevel(int stageIndex, int levelIndex)
	{
		if(stageIndex >= 0 && stageIndex < numberOfStages &&
		   levelIndex >= 0 && levelIndex < stages[stageIndex].numberOfLevels) {
			if(!stages[stageIndex].levelDataPopulated) {
				PopulateLevels(stageIndex);
			}
			if(stages[stageIndex].levelUnlocked[levelIndex] == false) {
				// we have updated this level, so store the results
				
				stages[stageIndex].levelUnlocked[levelIndex] = true;	
			
				char[] levelString = new char[stages[stageIndex].numberOfLevels];
				for(int i = 0; i < stages[stageIndex].numberOfLevels; i++) {
					levelString[i] = stages[stageIndex].levelUnlocked[i] ? '1' : '0'; 
				}
				PlayerPrefs.SetString(("StageController_levelsUnlocked_stage" + stageIndex), new string(levelString));
			}
		}
		else {
			throw new System.Exception("Either the specified stage or level does not exist. in UnlockLevel - StageIdx: "+stageIndex +" LevelIdx: "+levelIndex);
		}
	}
	
	public void LockLevel(int stageIndex, int levelIndex)
	{
		if(stageIndex >= 0 && stageIndex < numberOfStages &&
		   levelIndex >= 0 && levelIndex < stages[stageIndex].numberOfLevels) {
			if(!stages[stageIndex].levelDataPopulated) {
				PopulateLevels(stageIndex);
			}
			if(stages[stageIndex].levelUnlocked[levelIndex] == true) {
				// we have updated this level, so store the results
				
				stages[stageIndex].levelUnlocked[levelIndex] = false;	
			
				char[] levelString = new char[stages[stageIndex].numberOfLevels];
				for(int i = 0; i < stages[stageIndex].numberOfLevels; i++) {
					levelString[i] = stages[stageIndex].levelUnlocked[i] ? '1' : '0'; 
				}
				PlayerPrefs.SetString(("StageController_levelsUnlocked_stage" + stageIndex), new string(levelString));
			}
		}
		else {
			throw new System.Exception("Either the specified stage or level does not exist. ");
		}
	}
	
	public bool IsStageUnlocked(int stageIndex)
	{
		if(stageIndex >= 0 && stageIndex < numberOfStages) {
			return stages[stageIndex].unlocked;
		}
		else {
			throw new System.Exception("The specified stage does not exist.");
		}
	}
	
	public bool  IsLevelUnlocked(int stageIndex, int levelIndex)
	{
		if(stageIndex >= 0 && stageIndex < numberOfStages &&
		   levelIndex >= 0 && levelIndex < stages[stageIndex].numberOfLevels) {
			if(!stages[stageIndex].levelDataPopulated) {
				PopulateLevels(stageIndex);
			}
			return stages[stageIndex].levelUnlocked[levelIndex];
		}
		else {
			throw new System.Exception("Either the specified stage or level does not exist.in Is level unlocked StageIdx: "+ stageIndex + " levelIdx: "+levelIndex);
		}
	}
	
	public int MaxLevelUnlocked(int stageIndex) {
		if(stageIndex >= 0 && stageIndex < numberOfStages) { // Check if we have populated the level states
			if(!stages[stageIndex].levelDataPopulated) {
				PopulateLevels(stageIndex);
			}
			
			int tempMaxLevel = stages[stageIndex].numberOfLevels;
			// loop through all the levels upto the total possible number of levels and stop when we find the one that is locked
			for(int i = 0; i < stages[stageIndex].numberOfLevels; i++) {
				if(stages[stageIndex].levelUnlocked[i] == false) {
					tempMaxLevel = i;
					break;
				}
			}
			return tempMaxLevel;
		}
		else {
			throw new System.Exception("The specified stage does not exist");
		}
		
	}
	
	public void SetBestTime(float _time) {
		PlayerPrefs.SetFloat(string.Format("{0}{1}Time",stages[currentStage].name,currentLevel),_time);
	}
	
	public float GetBestTime(int _levelIdx){
		return PlayerPrefs.GetFloat(string.Format("{0}{1}Time",stages[currentStage].name,_levelIdx));
	}
	
	public float GetCurrentBestTime() {
		return PlayerPrefs.GetFloat(string.Format("{0}{1}Time",stages[currentStage].name,currentLevel));
	}
	
	public void SetNumStars(int _stars) {
		PlayerPrefs.SetInt(string.Format("{0}{1}Stars",stages[currentStage].name,currentLevel),_stars);
	}
	
	public int GetLevelStars(int _levelIdx) {
		return PlayerPrefs.GetInt(string.Format("{0}{1}Stars",stages[currentStage].name,_levelIdx));
	}
	
	public int GetCurrentStars() {
		return PlayerPrefs.GetInt(string.Format("{0}{1}Stars",stages[CurrentStage].name,currentLevel));
	}
	
	public int GetCoinsEarned() {
		return coinsEarnedThisLevel;
	}
	
	public void SetCoinsEarned(int _value) {
		coinsEarnedThisLevel = _value;
	}
	
	public void SetCoinsEarnedRecord(int _value)
	{
		PlayerPrefs.SetInt(string.Format("{0}{1}CoinsEarned",stages[CurrentStage].name,currentLevel),_value);
	}
	
	public int GetCoinsEarnedRecord(){
		return PlayerPrefs.GetInt(string.Format("{0}{1}CoinsEarned",stages[CurrentStage].name,currentLevel));
	}
	
	public bool CanUnlockStage(int m_stageIdx){
		if(m_stageIdx < 3){
			return true;
		}
		return false;
	}
	
	public void SetSceneToLoad(string _sceneName)
	{
		sceneToLoad = _sceneName;
	}
	
	public string GetSceneToLoad()
	{
		return sceneToLoad;
	}
	
	public bool GetLevelsCompleted()
	{
		// Find out if we have completed all the levels in the stage
		bool complete = true;
		for(int i = 0; i < maxLevel; i++) {
			if(IsLevelUnlocked(CurrentStage,i) == false || GetBestTime(i) <= 0.0f) {
				complete = false;
			}
		}
		Debug.Log("Get level completed state: "+ complete);
		return complete;
	}
	
	public void SetStageBest(){
        // Get our best time from the last time we played
        float highestScore = 0.0f;
        // Get the last times we have finished for the total times  
        float oldScore = PlayerPrefs.GetFloat(string.Format("PlayerTotal{0}Score", GetCurrentStageName()));
        // loop through all the level we have 
        for(int i = 0; i < maxLevel; i++)
        {
            highestScore += GetBestTime(i);       
        }

        Debug.Log("Setting the new game centre scores current: " + oldScore + " New time: " + highestScore);
        if (highestScore < oldScore || oldScore <= 0.0f){

        	Debug.Log("Sending the new game centre score: " + highestScore / maxLevel);
        	PlayerPrefs.SetFloat(string.Format("PlayerTotal{0}Score", GetCurrentStageName()), highestScore);

			OpenFeintController.ReportScore(CurrentStage, highestScore);
		}
	} 
	
	public int GetLevelNumber() {
		return currentLevel;
	}
	
	public void SetCurrentLevelPlaying(int _levelNum) {
		currentLevel = _levelNum;
	}
	
	public string GetStageName(int _idx) {
		return stages[_idx].name;
	}
	
	public string GetCurrentStageName()
	{
		return stages[currentStage].name;
	}
	
	// Populates a stage with level data
	public void PopulateLevels(int stageIndex)
	{
		string levelsUnlocked = PlayerPrefs.GetString(("StageController_levelsUnlocked_stage" + stageIndex));
		if(levelsUnlocked == null) {
			switch(stageIndex) {
				case 0 : 
					levelsUnlocked = "100000000000000000000";
					break;
				case 1 : 
					levelsUnlocked = "100000000000000000000";
					break;
				case 2 : 
					levelsUnlocked = "100000000000000000000";
					break;
				case 3 : 
					levelsUnlocked = "100000000000000000000";
					break;
			}
		}
		
		// If we don't have one for each stage, pad the end with something
		if(levelsUnlocked.Length != stages[stageIndex].numberOfLevels) {
			switch(stageIndex) {
				case 0 : 
					levelsUnlocked = "100000000000000000000";
					break;
				case 1 : 
					levelsUnlocked = "100000000000000000000";
					break;
				case 2 : 
					levelsUnlocked = "100000000000000000000";
					break;
				case 3 : 
					levelsUnlocked = "100000000000000000000";
					break;
			}
		}
		// we can insert more levels here, but must up the numberOfLevels as some are static in the array
		
		// populate the levels
		stages[stageIndex].levelUnlocked = new bool[stages[stageIndex].numberOfLevels];
		for(int i = 0; i < stages[stageIndex].numberOfLevels; i++) // Get the string from the levelstring
		{
			stages[stageIndex].levelUnlocked[i] = levelsUnlocked[i] == '1' ? true : false;
		}
		
		stages[stageIndex].levelDataPopulated = true; // We have set up this data, so set this bool to true
	}
	
	// This method will unlock all stages
	public void UnlockAllStages(){
		PlayerPrefs.SetString("UnlockedAllStages", "True");
		string stagesUnlockedString = "111100";
		PlayerPrefs.SetString("StageController_StagesUnlocked",stagesUnlockedString);
		for(int i = 0; i < MaxStage; i++){
			PopulateLevels(i);
			stages[i].unlocked = true;
			char[] levelString = new char[stages[i].numberOfLevels];
			for(int j = 0; j < stages[i].numberOfLevels; j++)
			{
				stages[i].levelUnlocked[j] = true;
				levelString[j] = '1';
			}
			PlayerPrefs.SetString(("StageController_levelsUnlocked_stage" + i), new string(levelString));
		}
	}
	
	public static StageController Instance {
		get {
			if(mInstance == null) {
					mInstance = new GameObject("StageController_ClassContainer").AddComponent<StageController>();
			}
				
			return mInstance;
		}
	}
	
	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad(this);
		EarlyStart();
	}
	
	void OnApplicationQuit()
	{
		FlurryAndroid.onEndSession();
	}

	void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			// Get tap points when we get back
			TapjoyAndroid.getTapPoints();
			
		}
	}
}
