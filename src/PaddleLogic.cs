/*
 * Turns mouse or single-touch swipes into paddle strokes that push a surfer's Rigidbody2D, against
 * a downward drag that grows on every physics step, while the remaining distance counts down to a
 * success ending. Update records a Stroke from press to release, derives a boost from it and the
 * previous stroke, and adds it to a pending impulse unless a running tutorial rejects the stroke.
 * FixedUpdate applies and then clears that impulse, raises the drag, and drives the water
 * animation and the distance. Start adds a GameData component when GameData.instance is null, and
 * GameLogic.instance is read on every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PaddleLogic : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last PaddleLogic to wake is the one that other code reaches.
    /// </summary>
    public static PaddleLogic instance = null;

    public float waterspeed = 0.1f;
    public float speed_increase = 0.1f;
    public float speed_required = 1f;

    public GameObject surfer;
    Vector2 speedboost = Vector2.zero;

    public Animator waterAnimator;
    private Stroke currentstroke;
    private Stroke laststroke;

    public Text timer_text = null;
    public Text message_text = null;

    public float initialDistance;
    bool gave100mWarning = false;

    /// <summary>
    /// Swipe length in screen pixels that gives full strength. It is static, so every Stroke shares
    /// it.
    /// </summary>
    public static float max_swipe_length = 100f;

    public class Stroke
    {
        public Vector2 start;
        public Vector2 stop;
        public bool side; // true == right
        public Stroke(Vector2 startpoint, bool isrightside)
        {
            start = startpoint;
            side = isrightside;
        }

        internal Vector2 CalcDirection()
        {
            // The vector points from stop back to start, against the swipe, so a downward swipe
            // gives an upward push.
            return (start - stop).normalized;
        }

        internal float CalcStrength()
        {
            // Strength is the swipe length over max_swipe_length, capped at 1: a 50-pixel swipe
            // gives 0.5 and a 250-pixel swipe gives 1.
            float m = (start - stop).magnitude;
            if (m > max_swipe_length)
            {
                return 1f;
            }
            else
                return m / max_swipe_length;
        }

        internal void Finish(Vector2 position)
        {
            stop = position;
            Debug.Log("Stroke finished: " + start + "-" + stop + "=" + CalcDirection() + " * " + CalcStrength());
        }
    }

    GameObject sprite1;
    GameObject sprite2;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        if (GameData.instance == null)
        {
            this.gameObject.AddComponent(System.Type.GetType("GameData"));
        }
        GameData.instance.timePassed = 0;
        GameData.instance.distanceRemaining = initialDistance;
        sprite1 = surfer.transform.Find("sprite1").gameObject;
        sprite2 = surfer.transform.Find("sprite2").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameLogic.instance.tutorialIsRunning)
        {
            UpdateTimer();
        }
        Vector3 screenPos = Camera.main.WorldToScreenPoint(surfer.transform.position);

        // A press starts a stroke only when none is open, and it counts as right-side when it lies
        // right of the surfer's screen position.
        if (Input.GetMouseButtonDown(0) && currentstroke == null)
        {
            currentstroke = new Stroke(Input.mousePosition, Input.mousePosition.x > screenPos.x);
        }
        if (Input.GetMouseButtonUp(0) && currentstroke != null)
        {
            currentstroke.Finish(Input.mousePosition);
            // This local shadows the speedboost field, and ApplyBoost adds it into that field.
            Vector2 speedboost = CalculateBoost(currentstroke, laststroke);
            // laststroke must hold this stroke before ContinueTutorial and ApplyBoost run, because
            // both read it.
            laststroke = currentstroke;
            currentstroke = null;

            bool applyBoost = true;
            if (GameLogic.instance.tutorialIsRunning)
            {
                if (!GameLogic.instance.ContinueTutorial(laststroke))
                {
                    applyBoost = false;
                }
            }
            if (applyBoost)
            {
                ApplyBoost(speedboost);
            }
        }
        // A touch release lands here one frame after its Ended phase called Finish, once no touch
        // or mouse button is still held.
        if (Input.touchCount == 0 && currentstroke != null && !Input.GetMouseButton(0))
        {
            Vector2 speedboost = CalculateBoost(currentstroke, laststroke);
            laststroke = currentstroke;
            currentstroke = null;

            bool applyBoost = true;
            if (GameLogic.instance.tutorialIsRunning)
            {
                if (!GameLogic.instance.ContinueTutorial(laststroke))
                {
                    applyBoost = false;
                }
            }
            if (applyBoost)
            {
                ApplyBoost(speedboost);
            }
        }
        if (Input.touchCount == 1)
        {
            if (currentstroke == null)
            {
                if (Input.GetTouch(0).phase != TouchPhase.Ended)
                    currentstroke = new Stroke(Input.touches[0].position, (Input.touches[0].position.x > screenPos.x));
            }
            else
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    currentstroke.Finish(Input.touches[0].position);
                }
            }
        }
    }

    void UpdateTimer()
    {
        GameData.instance.timePassed += Time.deltaTime;
        timer_text.text = GameData.GetTimeAsText(GameData.instance.timePassed) + " - " + (int)GameData.instance.distanceRemaining + "m";
    }

    void FixedUpdate()
    {
        if (speedboost.magnitude > 0f)
        {
            Debug.Log("slow=" + speed_required + " boost=" + speedboost);
        }
        // The drag rises by speed_increase on every fixed step, so with the defaults it goes 1,
        // 1.1, 1.2.
        surfer.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, -speed_required), ForceMode2D.Force);
        surfer.GetComponent<Rigidbody2D>().AddForce(speedboost, ForceMode2D.Impulse);
        speed_required += speed_increase;
        waterAnimator.speed = speed_required * waterspeed;
        // Clearing the boost means each stroke's impulse is applied only once.
        speedboost = Vector2.zero;

        if (!GameLogic.instance.tutorialIsRunning)
        {
            // The distance falls with the square of the drag: at 2 it drops 0.04 per step.
            GameData.instance.distanceRemaining -= (speed_required * speed_required) / 100f;
            if (GameData.instance.distanceRemaining < 100f && !gave100mWarning)
            {
                message_text.text = "Almost there, brah! Paddle hard!!";
                gave100mWarning = true;
                StartCoroutine(CleanMessage(2));
            }
            if (GameData.instance.distanceRemaining < 0f)
            {
                GameData.instance.distanceRemaining = 0f;
                message_text.text = "You reached the swell, brah!";
                GameLogic.instance.EndScene(GameData.Outcome.Success, 2f);
            }
        }
    }

    IEnumerator CleanMessage(float delay)
    {
        // Clears the message after the given number of seconds.
        yield return new WaitForSeconds(delay);
        message_text.text = "";
    }

    void ApplyBoost(Vector2 speedboost)
    {
        this.speedboost += speedboost;
        // sprite1 shows after a right-side stroke and sprite2 after a left-side one.
        sprite1.SetActive(laststroke.side);
        sprite2.SetActive(!laststroke.side);
    }

    /// <summary>
    /// The first stroke gives half its push along the swipe. A stroke on the same side as the last
    /// one pushes only sideways, to the left for right-side strokes: a right stroke of strength 0.5
    /// after another right stroke gives (-0.5, 0). Strokes that alternate sides give the full push
    /// along the swipe.
    /// </summary>
    private Vector2 CalculateBoost(Stroke currentstroke, Stroke laststroke)
    {
        if (laststroke == null)
        {
            return (currentstroke.CalcDirection() * currentstroke.CalcStrength()) / 2f;
        }
        else if (currentstroke.side == laststroke.side)
        {
            return ( currentstroke.side? -1 : 1) * Vector2.right * currentstroke.CalcStrength();
        }
        else
        {
            return currentstroke.CalcDirection() * currentstroke.CalcStrength();
        }
    }
}
