/*
 * Coordinates the scene. It ends the scene by storing the outcome in GameData and then loading
 * Ending after a delay. When GameData asks for the tutorial, it runs two steps. Each step pauses
 * time by setting timeScale to 0 while its panel is shown. ContinueTutorial resumes step one only
 * on a stroke with side false and step two only on side true, and returns whether the stroke was
 * used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameLogic : MonoBehaviour
{
    public GameObject panelTutorialStep1;
    public GameObject panelTutorialStep2;
    public static GameLogic instance;
    public bool tutorialIsRunning = false;

    void Awake()
    {
        // This is set without a check, so the most recently awoken GameLogic is the one other
        // scripts reach.
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (GameData.instance != null && GameData.instance.tutorial)
        {
            tutorialIsRunning = true;
            StartCoroutine(StartTutorialRoutine());
        }
    }



    public void EndScene(GameData.Outcome outcome, float delay)
    {
        StartCoroutine(EndSceneRoutine(outcome, delay));
    }

    IEnumerator EndSceneRoutine(GameData.Outcome outcome, float delay)
    {
        // WaitForSeconds counts scaled time, so this delay does not run down while timeScale is 0.
        yield return new WaitForSeconds(delay);

        Debug.Log("Outcome of scene was:" + outcome + ". Loading ending");
        if (GameData.instance != null)
        {

            GameData.instance.outcome = outcome;

        }else
        {
            Debug.LogError("no game data - running scene in editordirectly?");
        }

        SceneManager.LoadScene("Ending");
    }

    IEnumerator StartTutorialRoutine()
    {
        yield return new WaitForSeconds(0.8f);

        panelTutorialStep1.SetActive(true);
        Time.timeScale = 0;
    }

    public bool ContinueTutorial(PaddleLogic.Stroke s)
    {
        if (panelTutorialStep1.activeSelf && s.side==false)
        {
            Time.timeScale = 1;
            panelTutorialStep1.SetActive(false);
            StartCoroutine(ContinueTutorialRoutine());
            return true;
        }
        else if (panelTutorialStep2.activeSelf && s.side == true)
        {
            Time.timeScale = 1;
            panelTutorialStep2.SetActive(false);
            tutorialIsRunning = false;
            return true;
        }
        return false;
    }

    IEnumerator ContinueTutorialRoutine()
    {
        // timeScale is already back at 1 here, so the game runs for 0.3 seconds before step two
        // pauses it again.
        yield return new WaitForSeconds(0.3f);
        panelTutorialStep2.SetActive(true);
        Time.timeScale = 0;
    }
}
