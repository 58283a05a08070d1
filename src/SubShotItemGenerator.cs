using UnityEngine;

/// <summary>
/// Drops a pickup from the right edge, first after 10 seconds, then every 30 to 60 seconds.
/// </summary>
public class SubShotItemGenerator : MonoBehaviour
{
    public GameObject Item01Prefab;

    float delta = 0f;
    float span = 10.0f;


    void Start()
    {

    }

    void Update()
    {
        delta += Time.deltaTime;
        if (delta > span)
        {
            delta = 0f;

            span = Random.Range(30f, 60f);
            GameObject item1 = Instantiate(Item01Prefab);
            float posy = Random.Range(-3.5f, 4.5f);
            // x is fixed at 10, to the right of the play area.
            item1.transform.position = new Vector3(10, posy, 0);
        }
    }
}
