/*
 * Moves an enemy bullet a fixed distance each physics step, in a direction set by Init, and
 * destroys it once no camera renders it.
 */
using UnityEngine;

public class EnemyBullet01Controller : MonoBehaviour
{
    private Vector3 e_velocity;

    void FixedUpdate()
    {
        // Subtracted, not added, so angle 0 moves toward -x. The step ignores time, so speed is in
        // units per physics step.
        transform.localPosition -= e_velocity;
    }

    public void Init(float angle, float speed)
    {
        Vector3 direction = GetDirection(angle);
        e_velocity = direction * speed;
    }

    public static Vector3 GetDirection(float angle)
    {
        // Turns degrees into a unit vector in the XY plane: 90 gives (0, 1, 0).
        return new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0f);
    }

    
    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
