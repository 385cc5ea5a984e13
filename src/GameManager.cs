/*
 * Runs the gameplay scene. It loads the level chosen in PlayerPrefs together with its environment,
 * skybox, spawn point and health, and relays UI button presses to static events that other
 * components subscribe to. It also handles pause, win/lose dialogs, the unlocking of progress and
 * the scene changes. Level and the other PlayerPrefs keys are written by the main menu before this
 * scene loads.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Audio;

public class Gamemanager : MonoBehaviour {

	public enum GameStatus {Win, Lose};

	#region events
	/// <summary>
	/// These are static, so subscriptions outlive a scene reload. That is why Awake clears them
	/// before anything subscribes again.
	/// </summary>
	public delegate void gunZooming();
	public static event gunZooming _gunZoomingEvent; 

	public delegate void gunShootingPressed();
	public static event gunShootingPressed _gunShootingEventPressed;
	
	public delegate void gunShootingReleased();
	public static event gunShootingReleased _gunShootingEventReleased;

	public delegate void weaponSwitch ();
	public static event weaponSwitch _switchWeapon; 

	#endregion

	#region Events Implementations
	public void gunZoom(){
		_gunZoomingEvent();
	}

	public void onShootingDown(){
		_gunShootingEventPressed();
	}
	public void onShootingUp(){
		_gunShootingEventReleased();
	}
	public void switchWeapon(){
		_switchWeapon ();
	}
	#endregion

	#region FIELDS & PROPERTIES
	[SerializeField]
	GameObject [] _levels;

	[SerializeField]
	GameObject _dialogsContainer;

	[SerializeField]
	GameObject _winDialog;

	[SerializeField]
	GameObject _loseDialog;

	[SerializeField]
	GameObject _pauseDialog;

	[SerializeField]
	GameObject _nextButton;

	[SerializeField]
	AudioMixerSnapshot _resume;

	[SerializeField]
	AudioMixerSnapshot _pause;
	
	[SerializeField]
	AudioClip _buttonClick;

	[SerializeField]
	Texture [] _weaponContainer;

	[SerializeField]
	Material _gunmaterial;

	[SerializeField]
	float [] _playerHealth;
	
	AudioSource _localAudioSource;
	
	bool _quitDialogStatus;
	bool _gameDecision;

	public GameObject [] Environment_obj;

	[SerializeField]
	Vector3 [] _playerPosition;

	Player_Camera_Control _localCameraControl;
	Text LevelNo;

	public static bool isNextbtn;
	public Skybox skybox;
	public Material [] skyboxmat;
	#endregion

	#region Monobehviour Methods
	void Awake(){
		isNextbtn = false;

		// Starting health is indexed by level, for example Level 3 reads _playerHealth[2]. Level
		// must be 1 or higher.
		PlayerPrefs.SetFloat("Health",_playerHealth[PlayerPrefs.GetInt("Level")-1]);

		// Reset The Events..
		_gunZoomingEvent=null;
		_gunShootingEventPressed=null;
		_gunShootingEventReleased=null;
		_switchWeapon = null;
		//End ..
		
		_resume.TransitionTo(0.0f);
		Time.timeScale=1.0f;
		
		_localAudioSource=gameObject.AddComponent<AudioSource>();
		
		_localCameraControl=GameObject.FindGameObjectWithTag("Player").GetComponent<Player_Camera_Control>();
		
		_gunmaterial.mainTexture=_weaponContainer[PlayerPrefs.GetInt("Weapon")];

		LevelNo = GameObject.FindGameObjectWithTag ("LevelNo").GetComponent<Text> ();

		LevelNo.text = "L" + MainMenuManager.levelNumber;

		OnLoadLevel();
		defaultSettings();
		AdsManager.Instance.HideBanner ();
	}
	void defaultSettings(){
		// Next is hidden on every tenth level (10, 20, 30), the last level of each group of ten.
		_nextButton.SetActive(PlayerPrefs.GetInt("Level",1)%10==0?false:true);
		
	}
	void WinAddshow()
	{
		AdsManager.Instance.ShowInterstitial ();
		Time.timeScale = 0;
	}
	/// <summary>
	/// The _gameDecision latch makes only the first outcome count. Both outcomes schedule an
	/// interstitial ad and a time freeze 0.15 s later, so the dialog is opened before the game
	/// stops.
	/// </summary>
	public void GameDecision(GameStatus _localStatus){
		if(!_gameDecision){
			if(_localStatus==GameStatus.Win){
				Invoke ("WinAddshow",0.15f);
				OnGameWin();
			
				
			}
			else{
				Invoke ("WinAddshow",0.15f);
				OnGameLose();
				
			}
			_gameDecision=true;
		}
	}
	void Update () {
		// While a result dialog is up, Escape is ignored so the game cannot be paused or resumed
		// over it.
		if(_winDialog.activeSelf||_loseDialog.activeSelf){
			return;
		}
		if(Input.GetKeyDown(KeyCode.Escape)&&!_pauseDialog.activeSelf){
			OnPause();
		}
		else if(Input.GetKeyDown(KeyCode.Escape)&&_pauseDialog.activeSelf){
			OnResume();
		}
	
	}
	#endregion
	
	#region Custom_Methods
	/// <summary>
	/// The environment follows the group of ten: levels 1–10 use index 0, 11–20 index 1, and 21–30
	/// index 2. The spawn index (Level-1)/10 uses the same grouping, so Level 14 gives 13/10 = 1.
	/// </summary>
	public void OnLoadLevel(){
		if (PlayerPrefs.GetInt ("Level") <= 10)
		{
			Instantiate( Environment_obj[0],Vector3.zero,Quaternion.identity);
			skybox.material = skyboxmat[0];
		}
		else if(PlayerPrefs.GetInt ("Level") > 10 && PlayerPrefs.GetInt ("Level") <= 20)
		{
			Instantiate( Environment_obj[1],Vector3.zero,Quaternion.identity);
			skybox.material = skyboxmat[1];
		
		}
		else if(PlayerPrefs.GetInt ("Level") >20 && PlayerPrefs.GetInt ("Level") <= 30)
		{
			Instantiate( Environment_obj[2],Vector3.zero,Quaternion.identity);
			skybox.material = skyboxmat[2];
		}


		
		
		_localCameraControl.transform.position=_playerPosition[(PlayerPrefs.GetInt("Level")-1)/10];
		Instantiate(_levels[PlayerPrefs.GetInt("Level")-1],Vector3.zero,Quaternion.identity);
	}
	
	void OnGameWin(){
		_pause.TransitionTo(0.0f);
		_dialogsContainer.SetActive(true);
		_winDialog.SetActive(true);
		
		// Progress is stored under the selected scene's name as the count of levels unlocked in
		// that group. Finishing a tenth level sets it to 10. Otherwise it rises to Level%10+1 if
		// that is higher: winning Level 13 gives 4, which replaces a stored 2 but not a stored 6.
		if ((PlayerPrefs.GetInt("Level")%10) == 0)
		{
			PlayerPrefs.SetInt(PlayerPrefs.GetString("Scene"),10);
		}
		else{
			PlayerPrefs.SetInt(PlayerPrefs.GetString("Scene"),(PlayerPrefs.GetInt("Level")%10+1)> PlayerPrefs.GetInt(PlayerPrefs.GetString("Scene"),1) ?(PlayerPrefs.GetInt("Level")%10+1):PlayerPrefs.GetInt(PlayerPrefs.GetString("Scene"),1));
		
		}

	}
	
	void OnGameLose(){
		_pause.TransitionTo(0.0f);
		_dialogsContainer.SetActive(true);
		_loseDialog.SetActive(true);
		
	}
	
	public void OnPause(){
		AdsManager.Instance.ShowInterstitial ();
		_localAudioSource.PlayOneShot(_buttonClick);
		_dialogsContainer.SetActive(true);
		_pauseDialog.SetActive(true);
		Time.timeScale=0.0f;
		_pause.TransitionTo(0.0f);
	}
	
	public void OnResume(){
		_localAudioSource.PlayOneShot(_buttonClick);
		Time.timeScale=1.0f;
		// Resuming fades the audio back over one second, while pausing switches snapshots at once.
		_resume.TransitionTo(1.0f);
		_pauseDialog.SetActive(false);
		_dialogsContainer.SetActive(false);
		
		
	}
	
	
	public void OnRestart(){
		_localAudioSource.PlayOneShot(_buttonClick);
	
		Application.LoadLevel("Gameplay");
	}
	public void OnMainMenu(){
		_localAudioSource.PlayOneShot(_buttonClick);
		Application.LoadLevel("Main Menu");
		
	}
	
	/// <summary>
	/// isNextbtn tells MainMenuManager to open level selection straight away rather than the main
	/// menu.
	/// </summary>
	public void OnNext(){
		isNextbtn = true;
		_localAudioSource.PlayOneShot(_buttonClick);
		PlayerPrefs.SetInt("Level",PlayerPrefs.GetInt("Level")+1);
		Application.LoadLevel("Main Menu");
	}
	
	public void OnQuit(){
		_localAudioSource.PlayOneShot(_buttonClick);
		Application.LoadLevel("Main Menu");
		
		
		
	}
	
	/// <summary>
	/// Closes whichever dialog it is passed, then restarts time and audio.
	/// </summary>
	public void OnCancelQuit(GameObject _dialog){
		
		_localAudioSource.PlayOneShot(_buttonClick);
		_dialog.SetActive(false);
		Time.timeScale=1.0f;
		_resume.TransitionTo(0.0f);
		_quitDialogStatus=false;
	}
	
	#endregion
}
