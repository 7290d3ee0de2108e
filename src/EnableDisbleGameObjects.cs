/*
 * Blinks the flame object, switching it on and then off every 1.62 seconds of game time, so each
 * state lasts 1.62 s.
 */
using UnityEngine;

public class EnableDisbleGameObjects : MonoBehaviour
{    
        
    public GameObject flame;
    /// <summary>
    /// This starts at 0, so the first toggle turns the flame on.
    /// </summary>
    int flameState;
    float timer;
    
	void Start ()
    {

	}

	void Update ()
    {
        timer += Time.deltaTime;
        if (timer>=1.62f)
        {
            timer = 0; 
            ToggleState();
        }
	}
    void ToggleState()
    {
        if (flameState==0)
        {
            flameState = 1;
            flame.SetActive(true);
        }
        else if (flameState == 1)
        {
            flameState = 0;
            flame.SetActive(false);
        }
    }
}
