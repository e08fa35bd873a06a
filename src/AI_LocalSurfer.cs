/*
 * Drives one local surfer. Each physics step pushes it down by the wave's required speed, while a
 * coroutine gives it an upward impulse every interval seconds and swaps two child sprites to show
 * a paddle stroke. If it was handed a speech bubble, the bubble shows once for two seconds after
 * the surfer drops below y 1. The surfer destroys itself below y -10.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI_LocalSurfer : MonoBehaviour
{
    private float waterspeed;
    private bool paddeling = false;

    public Sprite speechbubble;
    public SpriteRenderer bubble;

    public float strength = 0.01f;
    public float interval = 3;

    // Start is called before the first frame update
    void Start()
    {
        // Read once here. The downward push in FixedUpdate reads the current value every step.
        waterspeed = PaddleLogic.instance.speed_required;
    }

    // Update is called once per frame
    void Update()
    {
        if (speechbubble != null)
            if (transform.position.y < 1)
        {
             bubble.sprite =speechbubble;
             StartCoroutine(SetActiveAfter(bubble.gameObject, true, 0));
             StartCoroutine(SetActiveAfter(bubble.gameObject, false, 2f));
             // Clearing the sprite stops this block from running again, so the bubble appears only
             // once.
             speechbubble = null;

        }
    }
    void FixedUpdate()
    {
        // add speed to compensate inside the wave.
        GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -PaddleLogic.instance.speed_required));

        // The flag keeps exactly one Impulse pending. Impulse clears it after firing, so the next
        // physics step schedules another.
        if (!paddeling)
        {
            paddeling = true;
            StartCoroutine(Impulse());
        }
        // destroy me once you are out of screen
        if (transform.position.y < -10)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator SetActiveAfter(GameObject go, bool active, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        go.SetActive(active);
    }
    

    IEnumerator Impulse()
    {
        yield return new WaitForSeconds(interval);
        // For example, strength 1 and waterspeed 2 give an upward impulse of 2.
        GetComponent<Rigidbody2D>().AddForce(strength * waterspeed * Vector2.up, ForceMode2D.Impulse);
        SwapSprite();
        paddeling = false;
    }

    private void SwapSprite()
    {
        var sprite1 = transform.Find("sprite1").gameObject;
        var sprite2 = transform.Find("sprite2").gameObject;

        sprite1.SetActive(!sprite1.activeSelf);
        sprite2.SetActive(!sprite2.activeSelf);



    }
}
