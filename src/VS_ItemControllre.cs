using System;
using UnityEngine;

/// <summary>
/// Moves an item leftward at a random speed between 4 and 6 units per second. It is destroyed once
/// it leaves the view.
/// </summary>
public class VS_ItemControllre : MonoBehaviour
{
    private float ItemSpeed;                        // アイテムの速度

    // Start is called before the first frame update
    void Start()
    {
        // Float Range accepts reversed bounds, so the speed is always negative.
        ItemSpeed = UnityEngine.Random.Range(-4f, -6f);
    }

    // FixedUpdate is called at a fixed interval
    void FixedUpdate()
    {
        transform.Translate(ItemSpeed * Time.deltaTime, 0, 0);
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);    // カメラに映らなくなったら破棄される
        return;
    }
}
