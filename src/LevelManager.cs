/*
 * Runs one stage. It reads the saved CurrentStage and takes the dragon count, time limit and spawn
 * gap from a table. It then spawns dragons at random points on a timer and, each frame, updates
 * the HUD text and decides win or loss. playerHealth and totalDragonsDied are static so other
 * scripts can change them without a reference, and the dragon scripts take 10 health per attack.
 * The result goes by SendMessage to the menu handler on the same object.
 */
using System;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    int currentStage;
    int xAixs;
    Vector3 dragonDefaultPos;
    /// <summary>
    /// This array must hold at least five prefabs, because each spawn picks index 0 to 4 at random.
    /// </summary>
    public Transform[] dragon;
    int dragonsToGenerate;
    float totalTimeForLevel;
    float timeDelayInGeneration;
    float timer;    
    
    public GUIText crntstgno;    
    public GUIText zombiesRemaining;
    public GUIText dragonsDead;
    
    /// <summary>
    /// This is lowered by the dragon scripts' attacks, and a value of 0 or less fails the stage.
    /// </summary>
    public static int playerHealth=100;
    public static int totalDragonsDied;
    /// <summary>
    /// This is cleared on a win or a loss, so only one end message is sent per stage.
    /// </summary>
    public static bool isGameRunning;
    public GUIText gui_playerHealth;
    /// <summary>
    /// This counts the dragons spawned so far in this stage.
    /// </summary>
    int counter;

    public GUIText timeDisplay;
    
    /// <summary>
    /// Start resets isGameRunning, playerHealth and totalDragonsDied, since statics keep their
    /// values across scene loads.
    /// </summary>
    void Start ()
    {
        isGameRunning = true;
        playerHealth = 100;
        totalDragonsDied = 0;
        if (!PlayerPrefs.HasKey("CurrentStage"))
        {
            PlayerPrefs.SetInt("CurrentStage", 1);
        }
        // The saved progress picks the row below, so a new game plays stage 1. Stages outside 1 to
        // 20 leave all three settings at 0.
        currentStage = PlayerPrefs.GetInt("CurrentStage");
        crntstgno.text = "Stage No: " + currentStage;

        // The spawn gap shrinks from 4 s to 3.2 s across the table. For example, stage 16 spawns
        // 45 dragons 3.2 s apart, so the last one appears at 1 + 44 × 3.2 = 141.8 s of its 210 s.
        switch (currentStage)
        {
            case 1:
                dragonsToGenerate = 2;
                totalTimeForLevel = 20;
                timeDelayInGeneration = 4f;
                break;
            case 2:
                dragonsToGenerate = 5;
                totalTimeForLevel = 30;
                timeDelayInGeneration = 4f;
                break;
            case 3:
                dragonsToGenerate = 8;
                totalTimeForLevel = 40;
                timeDelayInGeneration = 4f;
                break;
            case 4:
                dragonsToGenerate = 10;
                totalTimeForLevel = 50;
                timeDelayInGeneration = 4f;
                break;
            case 5:
                dragonsToGenerate = 12;
                totalTimeForLevel = 60;
                timeDelayInGeneration = 4f;
                break;
            case 6:
                dragonsToGenerate = 15;
                totalTimeForLevel = 70;
                timeDelayInGeneration = 3.8f;
                break;
            case 7:
                dragonsToGenerate = 20;
                totalTimeForLevel = 80;
                timeDelayInGeneration = 3.8f;
                break;
            case 8:
                dragonsToGenerate = 22;
                totalTimeForLevel = 90;
                timeDelayInGeneration = 3.8f;
                break;
            case 9:
                dragonsToGenerate = 25;
                totalTimeForLevel = 100;
                timeDelayInGeneration = 3.8f;
                break;
            case 10:
                dragonsToGenerate = 30;
                totalTimeForLevel = 120;
                timeDelayInGeneration = 3.8f;
                break;
            case 11:
                dragonsToGenerate = 32;
                totalTimeForLevel = 140;
                timeDelayInGeneration = 3.6f;
                break;
            case 12:
                dragonsToGenerate = 35;
                totalTimeForLevel = 150;
                timeDelayInGeneration = 3.6f;
                break;
            case 13:
                dragonsToGenerate = 38;
                totalTimeForLevel = 160;
                timeDelayInGeneration = 3.6f;
                break;
            case 14:
                dragonsToGenerate = 40;
                totalTimeForLevel = 170;
                timeDelayInGeneration = 3.6f;
                break;
            case 15:
                dragonsToGenerate = 42;
                totalTimeForLevel = 190;
                timeDelayInGeneration = 3.6f;
                break;
            case 16:
                dragonsToGenerate = 45;
                totalTimeForLevel = 210;
                timeDelayInGeneration = 3.2f;
                break;
            case 17:
                dragonsToGenerate = 48;
                totalTimeForLevel = 220;
                timeDelayInGeneration = 3.2f;
                break;
            case 18:
                dragonsToGenerate = 50;
                totalTimeForLevel = 250;
                timeDelayInGeneration = 3.2f;
                break;
            case 19:
                dragonsToGenerate = 55;
                totalTimeForLevel = 260;
                timeDelayInGeneration = 3.2f;
                break;
            case 20:
                dragonsToGenerate = 60;
                totalTimeForLevel = 260;
                timeDelayInGeneration = 3.2f;
                break;
        }
        StageManager(timeDelayInGeneration);
    }
    void StageManager(float timeDelyInGen)
    {
        // The first spawn comes after 1 s, then one every delay. With 12 dragons 4 s apart the last
        // appears at 1 + 11 × 4 = 45 s.
        InvokeRepeating("PositionToGenerateDragon", 1, timeDelyInGen);
    }        
    void PositionToGenerateDragon()
    {
        counter++;
        // The cancel comes before the spawn below, so the call that reaches dragonsToGenerate
        // still spawns, and exactly that many dragons appear.
        if (counter == dragonsToGenerate)
        {
            CancelInvoke("PositionToGenerateDragon");
        }
        // Int Range excludes 1300, so x runs from -2800 to 1299, while the height is fixed at 1500
        // and z at 3000.
        xAixs = UnityEngine.Random.Range(-2800, 1300);
        dragonDefaultPos = new Vector3(xAixs, 1500, 3000);
        int rand=UnityEngine.Random.Range(0,5);
        Instantiate(dragon[rand], dragonDefaultPos, transform.rotation);
    }
	void Update ()
    {
        gui_playerHealth.text = "Player Health : " + playerHealth;
        dragonsDead.text = "Dragons Killed : " + totalDragonsDied.ToString();
        // This counts dragons not yet spawned, not dragons alive. With 12 to spawn and 5 spawned,
        // it shows 7 / 12.
        zombiesRemaining.text = " Dragons Remaining : " + (dragonsToGenerate - counter) + " / " + dragonsToGenerate;
        
        timer += Time.deltaTime;
        // The stage ends once: all its dragons killed, or the time or the health gone.
        if (isGameRunning)
        {
            // The win is checked first, so a final kill on the frame the time runs out still
            // counts as a win.
            if (totalDragonsDied == dragonsToGenerate)
            {
                isGameRunning = false;
                SendMessage("GameFinishedAndPlayNextStage");
            }
            else if (timer >= totalTimeForLevel || playerHealth <= 0)
            {
                isGameRunning = false;
                SendMessage("GameFailed");
            }
        }
        // For example, a 60 s limit with the timer at 45.4 leaves 14.6, which gives minutes "00"
        // and seconds "14". Because both are already strings, the format specifiers have no effect
        // and the text reads 00:14.
        string minutes = Mathf.Floor((totalTimeForLevel-timer) / 60).ToString("00");
        string seconds = Mathf.Floor((totalTimeForLevel - timer) % 60).ToString("00");
        // Once time is up, the display keeps its last value instead of showing negative
        // remainders.
        if (timer >= totalTimeForLevel)
        {
            return;
        }
        timeDisplay.text = "Time Remaining : " + string.Format("{0:0}:{1:00}", minutes, seconds);

    }
}
