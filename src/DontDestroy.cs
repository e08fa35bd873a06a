/*
 * Keeps the first instance alive across scene loads. A later copy re-enables the first instance's
 * MenuPanel child and then destroys itself.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    public static DontDestroy instance;

    void Awake()
    {

        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            instance.transform.Find("MenuPanel").gameObject.SetActive(true);
            Debug.Log("destroy me");
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

}
