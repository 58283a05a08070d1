using UnityEngine;

/// <summary>
/// Vertical shot that accelerates. Speed starts at -0.5 and grows by 4.5% each physics step.
/// </summary>
public class VS_SubShotController : MonoBehaviour
{
    // 弾の速度
    private float speed;

    // Start is called before the first frame update
    void Start()
    {
        // 弾のスピード設定
        speed = -0.5f;
    }

    // FixedUpdate is called at a fixed interval
    void FixedUpdate()
    {
        // （0, 速さ * １フレームの時間, 0）
        transform.Translate(0, speed * Time.deltaTime, 0);

        // 時間経過で弾を加速
        speed *= 1.045f;
    }

    // 弾削除
    private void OnBecameInvisible()
    {
        // 見えないとき削除
        Destroy(gameObject);                // カメラに映らない場合

        return;
    }
}
