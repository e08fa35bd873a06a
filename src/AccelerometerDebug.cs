using UnityEngine;
using UnityEngine.UI;

public class AccelerometerDebug : MonoBehaviour
{
    public Text accelerometervalues;
    // Update is called once per frame
    void Update()
    {
        // Rewritten every frame to show the live device tilt, one axis per line.
        accelerometervalues.text = "x=" + Input.acceleration.x + "\ny=" + Input.acceleration.y + "\nz=" + Input.acceleration.z;
    }
}
