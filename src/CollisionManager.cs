/*
 * Handles this object's collisions and boundary triggers. A collision with an object tagged bayboy
 * ends the scene as a wipe. Leaving the trigger named InnerBounds starts a countdown that ends the
 * scene as out of bounds unless InnerBounds is entered again. Entering OuterBounds shows the
 * borders object, and leaving it hides them.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameLogic;

public class CollisionManager : MonoBehaviour
{
    public GameObject borders;
    public GameObject dontbail;
    public Text countdown_text;

    public GameObject clash;
    
    

    bool countdown = false;

    float timeLeft = 5.0f;
    public int countdown_time = 5;

    public int countdown_time_display = 5;


    void OnCollisionEnter2D(Collision2D other)
    {

        if(other.gameObject.CompareTag("bayboy"))
        {
            // Checking clash first means the wipe sequence runs once, even if more collisions
            // follow.
            if (!clash.activeSelf)
            {
                clash.SetActive(true);
                // Disabling PaddleLogic stops its updates during the 2.5-second delay before the
                // scene ends.
                GameLogic.instance.gameObject.GetComponent<PaddleLogic>().enabled=false;
                GetComponent<AudioSource>().Play();
                GameLogic.instance.EndScene(GameData.Outcome.Fail_wiped, 2.5f);

            }



        }
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        

        if (other.gameObject.name == "OuterBounds")
        {
            Debug.Log("Hit outer bounds");
            borders.SetActive(true);
        }
        if (other.gameObject.name == "InnerBounds")
        {
            Debug.Log("Returned to inner bounds. stop countdown");
            countdown = false;
            
            countdown_text.text = "";
            dontbail.SetActive(false); 

        }

    }

    void OnTriggerStay2D(Collider2D other)
    {
    }


    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.name == "InnerBounds")
        {
            Debug.Log("Left inner bounds. Start countdown for fail");
            timeLeft = countdown_time;
            countdown_time_display = countdown_time;
            countdown = true;

            dontbail.SetActive(true);
        }

        if (other.gameObject.name == "OuterBounds")
        {
            borders.SetActive(false);
        }


    }

    
    void Update()
    {

        if (countdown)
        {
            timeLeft -= Time.deltaTime;

            // The display value steps down each time timeLeft falls below it. With countdown_time
            // 5, the text shows 5 at once, then 4 once under four seconds remain, and so on. It
            // shows 0 when time runs out, and the >= 0 check stops it there.
            if (timeLeft < countdown_time_display && countdown_time_display >= 0)
            {
                countdown_text.text = countdown_time_display.ToString();
                Debug.Log("You have " + countdown_time_display + " seconds to comply");

                countdown_time_display--;
            
            }

            if (timeLeft < 0)
            { 
               GameLogic.instance.EndScene(GameData.Outcome.Fail_out_of_bounds, 1f);
               // Clearing the flag keeps later frames from requesting EndScene again.
               countdown = false;
           }
        }
    }

}
