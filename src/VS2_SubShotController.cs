/*
 * Moves the object along its local up axis, 4.5 percent faster every physics step, and destroys it
 * when no camera sees it.
 */
using UnityEngine;

public class VS2_SubShotController : MonoBehaviour
{
    float speed;

    private void Start()
    {
        speed = 0.5f;
    }

    void FixedUpdate()
    {
        transform.Translate(0.0f, speed * Time.deltaTime, 0);
        speed = speed * 1.045f;
    }

    private void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }
}
