/*
 * Holds the core clicker state and rules: clicks grow toward a maxClicks cap through taps worth
 * tapKef and passive clicksPerSecond, while levelClicks counts down to unlock the level-up button.
 * Click scores only when SmithyIndicator reports a hit, and the hit streak shag drives a combo
 * multiplier. PerSecond adds passive income each second, and Save runs every ten seconds through
 * SaveManager. On start, a coroutine restores saved values a frame later, credits offline time
 * measured by DataMaster and syncs the score with HSController.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameController : MonoBehaviour {
	[HideInInspector] public GameObject LvlButton;
	public GameObject InstantText;
	public Animator anim;
	SmithyIndicator indicator;
	public SoundManager soundManager;
	public DataMaster dataMaster;
	public Image handleIncidacot;
	public ComboMultiplayer comboMultiplayer;
	public ColorLerp colorLerp;
	public GameObject[] levels;
	/// <summary>
	/// One row per upgrade button holding cost, count and opened flag; Save fills it, and Load
	/// replaces it with the saved array.
	/// </summary>
	double[][] saveButton = new double[100][];
	
	Transform textSpawner;
	Text multiPlayerText;

	public int combo = 1;

	SaveManager saveManager;
	HSController dataBase;
	public GameObject[] buttons;

	public double clicks;
	public double tapKef;
	public double clicksPerSecond;
	public double maxClicks;
	public double levelClicks;
	public int curLevel;
	public bool isX4Combo;
	public string factoryName;

	private double startLevelClicks;
	public int passedTutorial;
	public int createdRecord;
	public int dataID;
	int ComboMultiplayer = 4;
	int counter;


	public Color rightColor;
	public Color errorColor;
	public Color origin;
	public GameObject refreshAnimationGO;
	public int shag;
	void Start(){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Captured before Load overwrites levelClicks, so it keeps the Inspector base value that
		// updateLvlClicks scales.
		startLevelClicks = levelClicks;
		init ();
		StartCoroutine("Load");


		// Passive income starts at once and repeats every second, and the autosave first fires
		// after 10 seconds.
		InvokeRepeating ("PerSecond", 0, 1f);
		InvokeRepeating ("Save", 10, 10f);

		tapKef = System.Math.Round(tapKef,2);
		EnableLevels ();
	}

	void init(){
		LvlButton = GameObject.Find ("LevelUpBtn");
		dataBase = GameObject.Find ("Social").GetComponent<HSController> ();
		saveManager = GetComponent<SaveManager> ();
		indicator = GetComponent<SmithyIndicator> ();
		textSpawner = GameObject.Find ("TextSpanwer").transform;
		multiPlayerText = GameObject.Find ("MultiplayerText").GetComponent<Text>();
		LvlButton.SetActive (false);
	}
	void Update(){
		// Clicks are clamped to the cap each frame, which also trims offline credit that
		// overshoots; the refresh animation shows while the cap is reached.
		if (clicks >= maxClicks) {
			clicks = maxClicks;
			if(refreshAnimationGO.activeSelf == false){
				refreshAnimationGO.SetActive(true);
			}
				} else {
			if(refreshAnimationGO.activeSelf == true){
				refreshAnimationGO.SetActive(false);
			}

		}
		multiPlayerText.text = (combo * comboMultiplayer.multiplayer) +"x";

		OffOnButtons ();
	}

	public void Click(){

		string wpMax;
		string comboText;
		if (LocalizationManager.Instance.InKaz())
		{
			wpMax =LocalizationManager.Instance.GetKazWordByID("57");
			comboText =LocalizationManager.Instance.GetKazWordByID("58");
		}
		else
		{
			wpMax = SmartLocalization.LanguageManager.Instance.GetTextValue("Reached maximum");
			comboText = SmartLocalization.LanguageManager.Instance.GetTextValue("Combo");
		}

		if (indicator.IsHit()) {
			string instantNumber = string.Empty;

			if (clicks < maxClicks) {
				shag++;
				 
				tapKef = System.Math.Round (tapKef, 2);
				instantNumber =SIPrefix.GetClicks( tapKef * combo * comboMultiplayer.multiplayer);

				// Combo rises on every third hit up to shag 12, so hits 3, 6, 9 and 12 take combo
				// from 1 to 5, and on those hits the popup shows the combo instead of the gain.
				if(shag!=0 && shag%3==0 && shag < 13){
					combo++;
					soundManager.NextClipLevel ();
					instantNumber = comboText+": "+ (combo * comboMultiplayer.multiplayer)+"X";
				}
				
				
				// Each hit gains tapKef times combo times the external multiplier, for example 2 ×
				// 3 × 2 = 12, rounded to two decimals.
				clicks += tapKef * combo * comboMultiplayer.multiplayer;
				
				clicks = System.Math.Round (clicks, 2);
				
				
				
				// When no more than one tapKef of the level count remains, the count is zeroed and
				// the level-up button appears if a further level exists.
				if (levelClicks - tapKef > 0) {
					
					levelClicks -= tapKef * combo;
					
					
					levelClicks = System.Math.Round (levelClicks, 2);
				} else {
					
					if (curLevel < levels.Length) 
						LvlButton.SetActive (true);
					
					levelClicks = 0;
				}
				
				
			} else {
				instantNumber = wpMax;
			}
			
			InstantiateText (instantNumber);
			StartCoroutine (colorLerp.Lerp (handleIncidacot, origin, rightColor, .5f, true));
			soundManager.PlayClip ();
		} else {

			
			Debug.Log ("Missed: "+combo + "X");
			
			// A miss resets the streak and the combo to their starting values.
			shag=0;
			combo=1;
			
			StartCoroutine (colorLerp.Lerp (handleIncidacot, origin, errorColor, .5f, true));
			soundManager.PlayMissClip();
		}
		
		StartCoroutine ("playAnim");
		
	}


	



	/// <summary>
	/// This method calculates all clicks, when user was closed the application. 
	/// </summary>
	public void GetClicksWhithTimeDifference(float _diference){
		
		// Only whole seconds count, so 125.7 s at 2 per second adds 250 clicks; Update applies the
		// cap afterwards.
		float second = (float)System.Math.Floor(_diference);
		clicks += second * clicksPerSecond;
		
	}
	
	public void updateLvlClicks(){
		// The target grows linearly with the level, so base 100 at level 2 gives 3000.
		levelClicks = startLevelClicks * curLevel * 15;
	}
	public void EnableLevels(){
		if (curLevel < levels.Length) {
			for(int i=0;i< levels.Length;i++){
				levels[i].SetActive(false);
			}
			
			levels[curLevel].SetActive (true); 
		}
	}
	public void updateMaxSize(){
		maxClicks += clicks;
		clicks = 0;
	}

	void InstantiateText(string str){
		float randomX = textSpawner.position.x + UnityEngine.Random.Range (-10, 20);
		float randomY = textSpawner.position.y + UnityEngine.Random.Range (-10, 15);
		Vector3 randomSpawnPos = new Vector3 (randomX, randomY, textSpawner.position.z);
		
		GameObject instantObject = Instantiate (InstantText,randomSpawnPos , Quaternion.identity) as GameObject;
		Text txt = instantObject.GetComponent<Text> ();

		txt.text = str;
		txt.font = LocalizationManager.Instance.GetCurLanguage ().font;

		// Parenting keeps the world position, and scale is reset afterwards so the popup does not
		// take on the parent's scale.
		instantObject.transform.SetParent (textSpawner, true);
		instantObject.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		
	}

	IEnumerator playAnim(){
		anim.SetBool("play",true);
		yield return new WaitForSeconds(.4f);
		anim.SetBool("play",false);
	}

	void PerSecond(){
		// Passive income only accrues below the cap and follows the same level countdown rules as
		// Click.
		if (clicks < maxClicks) {
			clicks += clicksPerSecond;
			if (levelClicks - clicksPerSecond > 0) {
				
				levelClicks -= clicksPerSecond;
				
				
			} else {
				
				if (curLevel < levels.Length) 
					LvlButton.SetActive (true);
				
				levelClicks = 0;
			}
		}
		
		clicks = System.Math.Round (clicks, 2);
		levelClicks = System.Math.Round (levelClicks, 2);
	}

	public void Save(){
		Debug.Log ("Saved");
		
		for (int i = 0; i < buttons.Length; i++) {
			Items bp = buttons[i].GetComponent<Items> ();
			
			saveButton[i]= new double[3]{bp.Bcost, bp.Bcount, bp.opened};
		}


		saveManager.setData (clicks, clicksPerSecond, maxClicks, tapKef, curLevel, levelClicks, saveButton,shag,combo,passedTutorial,factoryName,createdRecord,dataID);
		// createdRecord and dataID are read back from SaveManager after setData, so values it
		// changes there are kept.
		createdRecord = saveManager.curData.createdRecord;
		dataID = saveManager.curData.dataID;


		// Scores are posted only while no record has been created.
		if(createdRecord == 0){

			StartCoroutine(dataBase.PostScores(factoryName,maxClicks));
		}

		saveManager.Safe ();
	}
	
	
	IEnumerator Load(){
		// Waiting one frame lets the Start methods of other scene objects run first, including
		// DataMaster's offline measurement.
		yield return null;
		saveManager.Load ();
		


		clicks = saveManager.curData.clicks;
		clicksPerSecond = saveManager.curData.clicksPerSecond;
		maxClicks = saveManager.curData.maxClicks;
		tapKef = saveManager.curData.tapKef;
		levelClicks = saveManager.curData.levelClicks;
		curLevel = saveManager.curData.curLevel;

		shag = saveManager.curData.shag;
		combo = saveManager.curData.combo;
		passedTutorial = saveManager.curData.passedTutorial;
		factoryName = saveManager.curData.name;

		createdRecord = saveManager.curData.createdRecord;
		dataID = saveManager.curData.dataID;
		soundManager.SetIndex (combo - 1);
		EnableLevels ();
		saveButton = saveManager.curData.buttons;
		
		
		
		
		for (int i = 0; i < buttons.Length; i++) {
			Items bp = buttons[i].GetComponent<Items> ();
			
			bp.Bcost = saveButton[i][0];
			bp.Bcount = saveButton[i][1];
			bp.opened = (int)saveButton[i][2];


			
			
			bp.RefreshTexts();

			// A button stays locked only while its cost is at least maxClicks and it was never
			// opened; once opened, it stays usable.
			if(bp.Bcost >= maxClicks && bp.opened==0){
				bp.BeInteractable(false);   
			}else{
				bp.BeInteractable(true);             
				bp.opened = 1;
				
			}
			
		}
		dataBase.Load ();
		// Offline seconds become clicks before the score is pushed.
		GetClicksWhithTimeDifference ((float)dataMaster.difference.TotalSeconds);
		UpdateData ();
		setTextInButtons ();
	}
	
	public IEnumerator ComboMultyplayer(float duration){
		isX4Combo = true;
		yield return new WaitForSeconds (duration);
		isX4Combo = false;
	}
	
	public void UpdateData(){

		// Updates the existing leaderboard entry by dataID once the player exists, and otherwise
		// creates one.
		if (dataBase.PlayerIsCreated) {
			StartCoroutine(dataBase.UpdateScore(factoryName,maxClicks,dataID));
		} else {
			StartCoroutine(dataBase.PostScores(factoryName,maxClicks));
		}
	}
	
	void OffOnButtons(){
		for (int i = 0; i < buttons.Length; i++) {
			Items bp = buttons[i].GetComponent<Items> ();
			// Same unlock rule as in Load, except the cost must reach maxClicks + 1 for the button
			// to stay locked.
			if(bp.Bcost >= maxClicks+1 && bp.opened==0){
				bp.BeInteractable(false);               
			}else{
				bp.BeInteractable(true);             
				bp.opened = 1;
				
			}
			
		}
		
	}
	
	public void setTextInButtons(){
		foreach(GameObject go in buttons)
			go.GetComponent<Items>().RefreshTexts();
		
	}

}
