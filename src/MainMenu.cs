/*
 * Drives a main-menu screen. Awake restores the music and sound toggles from PlayerPrefs,
 * defaulting each to 1 (on), and applies them to the button sprites and the main camera's audio
 * volume. Each button handler plays a click through cam2D when sound is on, and each toggle writes
 * its new state back to PlayerPrefs. Play waits for the click clip's length through a coroutine
 * before loading Mission1Menu; with sound off it loads at once. Escape quits the application.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {
	public UISprite musicBtn;
	public UISprite soundBtn;

	/// <summary>
	/// Both states hold 0 (off) or 1 (on); any other stored value leaves the sprite and volume
	/// unchanged.
	/// </summary>
	int soundState;
	int musicState;

	public Camera cam2D;
	public AudioClip clickBtn;
	
	void Awake(){
		//BGM
		if(!PlayerPrefs.HasKey("MusicState")){
			PlayerPrefs.SetInt("MusicState",1);
		}
		musicState = PlayerPrefs.GetInt("MusicState");
		if(musicState == 0){
			musicBtn.spriteName = "music_off";
			Camera.main.audio.volume = 0;
		}
		else if(musicState == 1){
			musicBtn.spriteName = "music_on";
			Camera.main.audio.volume = 1;
		}
		
		//Sound
		if(!PlayerPrefs.HasKey("SoundState")){
			PlayerPrefs.SetInt("SoundState",1);
		}
		soundState = PlayerPrefs.GetInt("SoundState");
		if(soundState == 0){
			soundBtn.spriteName = "mute";
		}
		else if(soundState == 1){
			soundBtn.spriteName = "sound";
		}
	}

	/// <summary>
	/// Seeds CurrentStage to 1 only when the key is missing, so any saved stage is kept.
	/// </summary>
	void Start () {
		if(!PlayerPrefs.HasKey("CurrentStage")){
			PlayerPrefs.SetInt("CurrentStage",1);
		}
	}
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();	
		}
	}
	void ButtonPressed_MainMenu_Play () {
		GameObject.FindGameObjectWithTag("AdMob").SendMessage ("ShowInterstitial");
		
		if(soundState == 1){
			cam2D.audio.PlayOneShot(clickBtn);
			// Passing 10 makes the coroutine load Mission1Menu once the click clip's length has
			// elapsed.
			StartCoroutine(DelayToPlayButtonClickSound(10));
		}
		else if(soundState == 0){
			Application.LoadLevel("Mission1Menu");
		}
	}
	
	void ButtonPressed_MainMenu_Share () {
		if(soundState == 1){
			cam2D.audio.PlayOneShot(clickBtn);
			StartCoroutine(DelayToPlayButtonClickSound(0));
			Share.CallShare("","","");
		}
		else if(soundState == 0){
			Share.CallShare("","","");
		}
	}
	
	void ButtonPressed_MainMenu_Sound () {
		GameObject.FindGameObjectWithTag("AdMob").SendMessage ("ShowInterstitial");
		
		// The click plays before the toggle, so turning sound off still plays this last click.
		if(soundState == 1){
			cam2D.audio.PlayOneShot(clickBtn);
			StartCoroutine(DelayToPlayButtonClickSound(0));
			ToggleSoundState();
		}
		else if(soundState == 0){
			ToggleSoundState();
		}
	}
	
	void ButtonPressed_MainMenu_Music () {
		GameObject.FindGameObjectWithTag("AdMob").SendMessage ("ShowInterstitial");
		
		if(soundState == 1){
			cam2D.audio.PlayOneShot(clickBtn);
			StartCoroutine(DelayToPlayButtonClickSound(0));
			ToggleMusicState();
		}
		else if(soundState == 0){
			ToggleMusicState();
		}
	}
	
	void ButtonPressed_MainMenu_RateUs () {
		if(soundState == 1){
			cam2D.audio.PlayOneShot(clickBtn);
			StartCoroutine(DelayToPlayButtonClickSound(0));
			Application.OpenURL("https://store.example/apps/details?id=com.example.dragon.sniper.hunter.free&hl=en");
		}
		else if(soundState == 0){
			Application.OpenURL("https://store.example/apps/details?id=com.example.dragon.sniper.hunter.free&hl=en");
		}
	}
	
	void ButtonPressed_MainMenu_MoreGames () {
		if(soundState == 1){
			cam2D.audio.PlayOneShot(clickBtn);
			StartCoroutine(DelayToPlayButtonClickSound(0));
			Application.OpenURL("https://store.example/apps/developer?id=Example%20Games&hl=en");
		}
		else if(soundState == 0){
			Application.OpenURL("https://store.example/apps/developer?id=Example%20Games&hl=en");
		}
	}
	
	void ToggleMusicState () {
		if(musicState == 1){
			musicState = 0;
			musicBtn.spriteName = "music_off";
			Camera.main.audio.volume = 0;
		}
		else if(musicState == 0){
			musicState = 1;
			musicBtn.spriteName = "music_on";
			Camera.main.audio.volume = 1;
		}
		// Saved after either branch, so the stored value matches the field.
		PlayerPrefs.SetInt("MusicState",musicState);
	}
	
	void ToggleSoundState () {
		if(soundState == 1){
			soundState = 0;
			soundBtn.spriteName = "mute";
		}
		else if(soundState == 0){
			soundState = 1;
			soundBtn.spriteName = "sound";
		}
		PlayerPrefs.SetInt("SoundState",soundState);
	}
	
	/// <summary>
	/// Waits clickBtn.length seconds; only temp == 10 loads a scene, and other values (0 here) just
	/// wait and end.
	/// </summary>
	IEnumerator DelayToPlayButtonClickSound (int temp) {
		yield return new WaitForSeconds(clickBtn.length);
		if(temp == 10){
			Application.LoadLevel("Mission1Menu");
		}
	}
}
