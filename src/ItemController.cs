/*
 * Moves a spawned item left at a random speed between 3 and 8 units per second, and removes it
 * once no camera renders it.
 */
using UnityEngine;

public class ItemController : MonoBehaviour
{
    private float ItemSpeed;

    // Use this for initialization
    void Start()
    {
        ItemSpeed = Random.Range(-3f, -8f);
    }

    private void FixedUpdate()
    {
        transform.Translate(ItemSpeed * Time.deltaTime, 0, 0);
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
