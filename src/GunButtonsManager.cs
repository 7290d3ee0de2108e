/*
 * Receives button and game-state messages by method name and routes them. Gun buttons go to
 * GunHanddle, and the rest swap which UI panels are active, pause or resume time, and load scenes.
 * LevelManager sends GameFailed and GameFinishedAndPlayNextStage with SendMessage, which reaches
 * only components on its own GameObject, so this component must share that object. Pausing and
 * failing also ask the object tagged AdMob to ShowInterstitial.
 */
using UnityEngine;

public class GunButtonsManager : MonoBehaviour
{
    
    public GunHanddle gunHanddle;
    public GameObject gamePlayBtns;
    public GameObject pauseMenu;
    public GameObject joyStickController;
    public GameObject failedMenu;
    public GameObject gameCompletedMenu;
	
	void Start ()
    {
        
	}
    void ZoomButtonPressed()
    {
        gunHanddle.Zoom();
    }
    void ButtonPressed_Fire()
    {
        gunHanddle.Shoot();
    }
    void GunSwitcherButtonPressed()
    {
        gunHanddle.SwitchGun();
    }
    void PauseButtonPressed()
    {
        GameObject.FindGameObjectWithTag("AdMob").SendMessage("ShowInterstitial");
        // A timeScale of 0 freezes everything driven by Time.deltaTime, such as LevelManager's
        // timer. It also stays in force across scene loads, so every handler that leaves this
        // state sets it back to 1.
        Time.timeScale = 0;
        gamePlayBtns.SetActive(false);
        pauseMenu.SetActive(true);
        joyStickController.SetActive(false);
    }
    //pausemenu
    void PauseMenuBtnPressed_Replay()
    {
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }
    void PauseMenuBtnPressed_Menu()
    {
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }
    void PauseMenuBtnPressed_Resume()
    {
        Time.timeScale = 1;
        gamePlayBtns.SetActive(true);
        pauseMenu.SetActive(false);
        joyStickController.SetActive(true);
    }
    
    
    //failed menu
    void FailedMenuBtnPressed_Menu()
    {
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }
    void FailedMenuBtnPressed_Replay()
    {
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }




    void GameFailed()
    {
        GameObject.FindGameObjectWithTag("AdMob").SendMessage("ShowInterstitial");
        Time.timeScale = 0;
        gamePlayBtns.SetActive(false);
        pauseMenu.SetActive(false);
        joyStickController.SetActive(false);
        failedMenu.SetActive(true);
    }


    //stage finished menu
    void StageFinishedMenu_ReplayBtn()
    {
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }
    void StageFinishedMenu_MenuBtn()
    {
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }
    void StageFinishedMenu_NextBtn()
    {
        int stage=PlayerPrefs.GetInt("CurrentStage");
        // GameFinishedAndPlayNextStage has already added one to CurrentStage, so clearing stage 10
        // stores 11 and this branch goes to Mission2Menu.
        if (stage>10)
        {
            Application.LoadLevel("Mission2Menu");
        }
        else
        {
            // Otherwise the scene reloads and LevelManager reads the raised CurrentStage.
            // SelectedStage is only incremented here and is not read in this scene.
            PlayerPrefs.SetInt("SelectedStage", (PlayerPrefs.GetInt("SelectedStage") + 1));
            Application.LoadLevel(Application.loadedLevel);
        }
        Time.timeScale = 1;
    }




    void GameFinishedAndPlayNextStage()
    {
        GameObject.FindGameObjectWithTag("AdMob").SendMessage("ShowInterstitial");
        // Time is not paused here. LevelManager has already cleared isGameRunning, so the stage
        // cannot also be reported as failed.
        PlayerPrefs.SetInt("CurrentStage", (PlayerPrefs.GetInt("CurrentStage") + 1));
        gamePlayBtns.SetActive(false);
        joyStickController.SetActive(false);
        failedMenu.SetActive(false);
        pauseMenu.SetActive(false);
        gameCompletedMenu.SetActive(true);
    }
}
