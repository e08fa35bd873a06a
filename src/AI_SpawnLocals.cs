using UnityEngine;

public class AI_SpawnLocals : MonoBehaviour
{
    public GameObject PrefabLocal1;
    public GameObject PrefabLocal2;
    

    public float strength;
    public int interval;


    public float interval_counter;
    public float interval_tolerance;
    public Sprite[] speechbubbles;

    int amount = 0;

        // Start is called before the first frame update
        void Start()
    {
        ResetCounter();
    }

    void ResetCounter()
    {
        // amount / 20 is integer division, so the delay drops one second per 20 spawns, down to 1.
        // For example, interval 3 and amount 45 give 1 ± tolerance.
        interval_counter = -Mathf.Min(amount / 20, this.interval - 1) + this.interval + Random.Range(-this.interval_tolerance, this.interval_tolerance);
    }

    // Update is called once per frame
    void Update()
    {

        if (interval_counter > 0)
        {
            interval_counter -= Time.deltaTime;
        }
        else
        {
            Spawn();
            ResetCounter();
        }
    }
    private void Spawn()
    {
        GameObject random_prefab;
        // The int overload excludes the maximum, so this is a 50/50 pick between 0 and 1.
        if(Random.Range(0,2)== 0)
        {
            random_prefab = PrefabLocal1;
        } else
        {
            random_prefab = PrefabLocal2;
        }

        // Spawns above the screen at y = 7, with x an integer from -7 to 6.
        GameObject new_local = GameObject.Instantiate(random_prefab,new Vector3(Random.Range(- 7, 7), 7, 0), Quaternion.identity,transform);
        amount += 1;
        new_local.name = "Local" + amount;
        new_local.GetComponent<AI_LocalSurfer>().strength= Random.Range(0.5f, 1.5f);
        new_local.GetComponent<AI_LocalSurfer>().interval = 1;
        // Every third local gets a bubble, so speechbubbles must not be empty.
        if(amount % 3 == 0)
        {
            new_local.GetComponent<AI_LocalSurfer>().speechbubble = speechbubbles[Random.Range(0, speechbubbles.Length)];
        }


    }
}
