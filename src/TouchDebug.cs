using UnityEngine;
using UnityEngine.UI;

public class TouchDebug : MonoBehaviour {
	public Text touchvalues;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The text is rebuilt every frame, with one line per active touch.
		touchvalues.text = "";

		if( Input.touchCount > 0)
		{
			foreach( Touch t in Input.touches)
			{
				touchvalues.text += "touch=" + t.fingerId + " pos=" + t.position+"\n";
			}
		}
	}
}
