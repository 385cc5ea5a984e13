/*
 * Keeps the screen from sleeping, then after _levelLoadDelay seconds stops the splash audio and
 * loads the main menu. loadAdd is scheduled for two seconds in.
 */
using UnityEngine;

public class Splash : MonoBehaviour {

	[SerializeField]
	float _levelLoadDelay;

	AudioSource _localAudioSource;

	void Awake(){
		
	}

	// Use this for initialization
	void Start () {
		Time.timeScale=1.0f;
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		_localAudioSource=GetComponent<AudioSource>();

		Invoke("loadAdd",2.0f);
		Invoke("loadLevel",_levelLoadDelay);
	}
	
	public void loadLevel(){
		_localAudioSource.Stop();
		Application.LoadLevel("Main Menu");
	}

	public void loadAdd(){
	}
}
