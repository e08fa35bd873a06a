/*
 * Holds values that survive scene loads: the tutorial flag, the last outcome, elapsed time and
 * remaining distance, all reached through the static instance. Any later copy destroys itself in
 * Awake.
 */
using UnityEngine;

public class GameData : MonoBehaviour
{

    public enum Outcome { Fail_out_of_bounds, Fail_wiped, Success };


    public static GameData instance;

    public bool tutorial=true;
    public Outcome outcome=Outcome.Success;
    public float timePassed=0.0f;
    public float distanceRemaining=0.0f;

    void Awake()
    {
        // only one datamanager
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Debug.Log("destroy gameobject");
            Destroy(gameObject);
        }
    }
  

    public void ToggleTutorial()
    {
        tutorial = !tutorial;
    }

    public static string GetTimeAsText(float timer)
    {
        int minutes = (int)(timer / 60);
        int seconds = (int)(timer % 60);
        // For 75.25 seconds, this gives minutes 1, seconds 15 and fraction 250, formatted as
        // 01:15.250.
        int fraction = (int)((timer % 1) * 1000);
        return string.Format("{0:00}:{1:00}.{2:000}", minutes, seconds, fraction);

    }
}
