/*
 * Picks one random entry from hairColors and applies it to both hair renderers so they match. An
 * empty array leaves both colors unchanged.
 */
using UnityEngine;

public class HairColor : MonoBehaviour
{
    public Color[] hairColors;
    public SpriteRenderer hair1;
    public SpriteRenderer hair2;
    // Start is called before the first frame update
    void Start()
    {
        if (hairColors.Length > 0)
        {
            var new_color = hairColors[Random.Range(0, hairColors.Length)];
            hair1.color = new_color;
            hair2.color = new_color;
            Debug.Log("assign color " + new_color);
        }
    }
}
