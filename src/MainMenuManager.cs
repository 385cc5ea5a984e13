/*
 * Runs the main menu. It switches between the main, gun-selection, level-selection and quit
 * panels, and stores the chosen weapon, scene, level and sound setting in PlayerPrefs for the
 * gameplay scene. Level buttons are unlocked from per-scene counts that the gameplay scene raises
 * after a win. On return through Next, the menu opens level selection on the group of the level
 * just played.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour {

	#region FIELDS & PROPERTIES
	[SerializeField]
	AudioClip _clickClip;

	[SerializeField]
	Sprite [] _soundIcons;

	[SerializeField]
	Image _soundButton;

	[SerializeField]
	GameObject _sceneSelection;

	[SerializeField]
	GameObject _gunSelection;

	[SerializeField]
	GameObject _loading;

	[SerializeField]
	GameObject _quitDialog;

	AudioSource _localAudioSource;

	bool _quitDialogStatus;
	/// <summary>
	/// This static keeps its value across scene loads. It holds the last level picked, which both
	/// the gameplay label and NextbtnLogic read.
	/// </summary>
	public static int levelNumber;

	[SerializeField]
	GameObject [] Levelselect;
	[SerializeField]
	GameObject mainmenu;
	#endregion

	#region MonoBehviour Methods
	/// <summary>
	/// When the gameplay Next button caused this load, the menu goes straight to level selection.
	/// The group is chosen from the last level: below 10 is group 0, 10–19 is group 1, and 20–30 is
	/// group 2. Any other value shows no group.
	/// </summary>
	void NextbtnLogic()
	{
		if (Gamemanager.isNextbtn) {
				
			mainmenu.SetActive (false);
			_gunSelection.SetActive (false);
			_sceneSelection.SetActive (true);

			if (levelNumber < 10) {
					

				foreach (GameObject go in Levelselect) {
					go.SetActive (false);
				}
				Levelselect [0].SetActive (true);
				unlockLevels (Levelselect [0].transform);
			} else if (levelNumber >= 10 && levelNumber < 20) {
					
				foreach (GameObject go in Levelselect) {
					go.SetActive (false);
				}
				Levelselect [1].SetActive (true);
				unlockLevels (Levelselect [1].transform);

			} else if (levelNumber >= 20 && levelNumber <= 30) {
					
				foreach (GameObject go in Levelselect) {
					go.SetActive (false);
				}
				Levelselect [2].SetActive (true);
				unlockLevels (Levelselect [2].transform);

			}




		} else {
			mainmenu.SetActive (true);

		}
	
	}
	void Start () {
		Time.timeScale=1.0f;
		NextbtnLogic ();
		
		_localAudioSource=gameObject.AddComponent<AudioSource>();

		defaultSettings();
	}
	
	// Update is called once per frame
	void Update () {
		// Only one branch runs per press. Escape toggles the quit dialog while the main menu is
		// showing, and otherwise closes whichever selection panel is open.
		if(Input.GetKeyDown(KeyCode.Escape)&&!_quitDialog.activeSelf&&mainmenu.activeSelf){
			_localAudioSource.PlayOneShot(_clickClip);
			_quitDialog.SetActive(true);
		}
		else if(Input.GetKeyDown(KeyCode.Escape)&&_quitDialog.activeSelf&&mainmenu.activeSelf){
			_localAudioSource.PlayOneShot(_clickClip);
			_quitDialog.SetActive(false);
		}
		else if(Input.GetKeyDown(KeyCode.Escape)&&_gunSelection.activeSelf){
			_localAudioSource.PlayOneShot(_clickClip);
			_gunSelection.SetActive(false);
			mainmenu.SetActive(true);
		}
		else if(Input.GetKeyDown(KeyCode.Escape)&&_sceneSelection.activeSelf){
			_localAudioSource.PlayOneShot(_clickClip);
			_sceneSelection.SetActive(false);
			mainmenu.SetActive(true);

		}
		
	}

	#endregion

	#region Custom_Methods
	
	public void quitYes(){
		
		_localAudioSource.PlayOneShot(_clickClip);
		Application.Quit();
		
		
	}
	
	public void quitNo(){
		
		
		_localAudioSource.PlayOneShot(_clickClip);
	    _quitDialog.SetActive(false);
		_quitDialogStatus=false;
		
	}
	
	void defaultSettings(){
		
		soundDefaultSettings();
	
	}
	
	void soundDefaultSettings(){
		
		
		// Sound defaults to on at first launch. The stored value sets the global volume, and icon
		// 1 is used only when it is exactly 1.
		if(!PlayerPrefs.HasKey("Sound")){
			PlayerPrefs.SetFloat("Sound",1.0f);
		}
		AudioListener.volume=PlayerPrefs.GetFloat("Sound");
		_soundButton.sprite=_soundIcons[PlayerPrefs.GetFloat("Sound")==1? 1:0];
	}
	
	public void OnGuns(){
		_localAudioSource.PlayOneShot(_clickClip);
	
		mainmenu.SetActive(false);
		_gunSelection.SetActive(true);
	}
	public void OnPlay(){
		_localAudioSource.PlayOneShot(_clickClip);

		mainmenu.SetActive(false);
		_sceneSelection.SetActive(true);
		// All three groups are unlocked even though only one is shown, so switching groups later
		// needs no extra work.
		DefaultLevelSetting();

		unlockLevels (Levelselect [0].transform);
		unlockLevels (Levelselect [1].transform);
		unlockLevels (Levelselect [2].transform);
		
	}
	public void onGunSelected(int _selected){
		_localAudioSource.PlayOneShot(_clickClip);
		
		PlayerPrefs.SetInt("Weapon",_selected);
		
		_sceneSelection.SetActive(true);
		_gunSelection.SetActive(false);

		DefaultLevelSetting();

		unlockLevels (Levelselect [0].transform);
		unlockLevels (Levelselect [1].transform);
		unlockLevels (Levelselect [2].transform);
	}
	void DefaultLevelSetting(){
		// The last saved scene decides which group opens first. With none saved, or an unknown
		// name that leaves every group as it was, group 0 is the one used in the empty case.
		if (PlayerPrefs.GetString ("Scene") == string.Empty) {

			foreach (GameObject go in Levelselect)
			{
				go.SetActive (false);
				
			}
			Levelselect [0].SetActive (true);

		} else if (PlayerPrefs.GetString ("Scene") == "Level_Desert") {
				
			foreach (GameObject go in Levelselect) {
				go.SetActive (false);
			}
			Levelselect [0].SetActive (true);
		} else if (PlayerPrefs.GetString ("Scene") == "Level_Jungle") {

			foreach (GameObject go in Levelselect) {
				go.SetActive (false);
			}
			Levelselect [1].SetActive (true);
			
		} else if (PlayerPrefs.GetString ("Scene") == "Level_Snow") {

			foreach (GameObject go in Levelselect) {
				go.SetActive (false);
			}
			Levelselect [2].SetActive (true);
			
		}
	}
	public void OnSound(){
		_localAudioSource.PlayOneShot(_clickClip);
		
		PlayerPrefs.SetFloat("Sound",PlayerPrefs.GetFloat("Sound")==1.0f?0.0f:1.0f);
		
		soundDefaultSettings();
		
	}

	public void OnMoreGames(string _localLink){
		_localAudioSource.PlayOneShot(_clickClip);
		
		
		
		Application.OpenURL(_localLink);
		
		
		
	}
	public void OnBack(GameObject _currentScene){
		_localAudioSource.PlayOneShot(_clickClip);
		_currentScene.SetActive(false);
		
		if(_currentScene.name=="Gun Selection"){
			if(!mainmenu.activeSelf){
				
				mainmenu.SetActive(true);
			}
		}
		else if(_currentScene.name=="Level Selection"){
			if(!mainmenu.activeSelf){
				
				mainmenu.SetActive(true);
			}
		}
	
		
		
	}

	public void OnSceneSelection (GameObject _scene){

		_localAudioSource.PlayOneShot(_clickClip);
		// The scene object's name becomes the "Scene" key. Gameplay writes unlock progress under
		// that key, and unlockLevels reads it back by the same name.
		PlayerPrefs.SetString ("Scene", _scene.name);

		
		if (PlayerPrefs.GetString ("Scene") == "Level_Desert") {

			foreach (GameObject go in Levelselect) {
				go.SetActive (false);
			}
			Levelselect [0].SetActive (true);
		} else if (PlayerPrefs.GetString ("Scene") == "Level_Jungle") {

			foreach (GameObject go in Levelselect) {
				go.SetActive (false);
			}
			Levelselect [1].SetActive (true);

		} else if (PlayerPrefs.GetString ("Scene") == "Level_Snow") {

			foreach (GameObject go in Levelselect) {
				go.SetActive (false);
			}
			Levelselect [2].SetActive (true);

		}

		unlockLevels (_scene.transform);
	}

	/// <summary>
	/// Enables the first N child buttons of the target, where N is the PlayerPrefs int stored under
	/// the target's name and defaults to 1. A stored value of 4 enables children 0–3. N must not
	/// exceed the child count.
	/// </summary>
	public void unlockLevels(Transform _target){
		
		for(int i=0;i< PlayerPrefs.GetInt(_target.name,1);i++)
		{
			_target.GetChild(i).GetComponent<Button>().interactable=true;
		}
	}
	/// <summary>
	/// Saves the level both in the static field and in PlayerPrefs, then shows the loading panel
	/// and an interstitial ad before Gameplay loads.
	/// </summary>
	public void OnLevelSelection(int _level){
		levelNumber = _level;
		_localAudioSource.PlayOneShot(_clickClip);
		
		_loading.SetActive(true);
		AdsManager.Instance.ShowInterstitial ();
		PlayerPrefs.SetInt("Level",_level);
		
		Application.LoadLevel("Gameplay");
	}
	
	#endregion
}
