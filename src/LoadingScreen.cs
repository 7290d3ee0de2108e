using System;
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public UISlider loading;
    public UILabel loadingValue;
    float temp;
    bool ismainmenuLoaded;
	void Start ()
    {
        InvokeRepeating("LoadingValue", 1, 1);
	}
	
	void Update ()
    {
        if (temp>=100 && !ismainmenuLoaded)
        {
            temp = 100;
            CancelInvoke("LoadingValue");
            loadMainMenu();
            // The flag keeps the load to a single call, since Update runs again before the scene
            // changes.
            ismainmenuLoaded = true;
        }
        loading.sliderValue = temp / 100;
        loadingValue.text = (temp + " %").ToString();
    }
    void LoadingValue()
    {
        // Adds 5 to 9 each second from 1 s on, so 100 is reached after 12 to 20 ticks.
        temp += UnityEngine.Random.Range(5,10);
    }
    void loadMainMenu()
    {
        Application.LoadLevel("MainMenu");
    }
}
