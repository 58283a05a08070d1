/*
 * Moves the bullet by a constant per-step velocity set by Init from an angle in degrees (90 points
 * up) and a speed, destroying it once no camera renders it.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    Vector3 m_velocity; // 弾の速度

    void FixedUpdate()
    {
        transform.localPosition += m_velocity;
    }

    public void Init(float angle, float speed)
    {
        // 指定角度で弾を飛ばす向きを求める
        Vector3 direction = GetDirection(angle);
        // 弾の速度は、飛ばす向きに弾の速さを掛けたものです
        m_velocity = direction * speed;
    }

    // 角度を指定して、方向ベクトルを取得する関数
    // cosとsinを使って計算する。
    public static Vector3 GetDirection(float angle)
    {
        return new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0f);
    }
    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
