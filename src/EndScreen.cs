/*
 * Writes the remaining distance from GameData into both labels and shows the panel that matches
 * the stored outcome. Without GameData, the distance reads 0 and the panels keep their scene
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndScreen : MonoBehaviour
{
    public GameObject panelSuccess;
    public GameObject panelFailBrawl;
    public GameObject panelFailWipe;
    public Text remainingDistanceTextbox1;
    public Text remainingDistanceTextbox2;
    // Start is called before the first frame update
    void Start()
    {
        // The cast truncates, so 12.9 meters shows as 12.
        var txt = "you were "+(int)(GameData.instance?.distanceRemaining ?? 0) + " meters from the swell";
        remainingDistanceTextbox1.text = txt;
        remainingDistanceTextbox2.text = txt;
        Debug.Log("Show endscreen for " + GameData.instance);
        if (GameData.instance != null)
        {
            panelSuccess.SetActive(GameData.instance.outcome == GameData.Outcome.Success);
            panelFailBrawl.SetActive(GameData.instance.outcome == GameData.Outcome.Fail_wiped);
            panelFailWipe.SetActive(GameData.instance.outcome == GameData.Outcome.Fail_out_of_bounds);


        }

    }

    
}
