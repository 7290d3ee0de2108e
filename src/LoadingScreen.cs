/*
 * Shows a simulated loading bar. Starting after 1 s, each second adds 5 to 9 percent, and once the
 * value reaches 100 it is capped, the timer stops and MainMenu is loaded once.
 */
using System;
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public UISlider loading;
    public UILabel loadingValue;
    float loadedPercent;
    bool ismainmenuLoaded;
	void Start ()
    {
        InvokeRepeating("LoadingValue", 1, 1);
	}
	
	void Update ()
    {
        if (loadedPercent>=100 && !ismainmenuLoaded)
        {
            loadedPercent = 100;
            CancelInvoke("LoadingValue");
            loadMainMenu();
            ismainmenuLoaded = true;
        }
        loading.sliderValue = loadedPercent / 100;
        loadingValue.text = loadedPercent + " %";
    }
    void LoadingValue()
    {
        // Int Range excludes 10, so reaching 100 takes 12 to 20 ticks.
        loadedPercent += UnityEngine.Random.Range(5,10);
    }
    void loadMainMenu()
    {
        Application.LoadLevel("MainMenu");
    }
}
