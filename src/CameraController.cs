/*
 * Sets the camera viewport in Awake so the picture keeps a 16:9 shape, with black bars on
 * whichever sides are too long.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public float x_aspect = 16;
    public float y_aspect = 9;

    void Awake()
    {
        var camera = GetComponent<Camera>();
        var rect = calcAspect(x_aspect, y_aspect);
        camera.rect = rect;
    }

    Rect calcAspect(float width, float height)
    {
        float aspect = width / height; // 求めたいカメラの比率
        // Screen ratio over target ratio: a 4:3 screen gives 1.333/1.778 = 0.75, so the view is
        // 0.75 tall starting at y 0.125.
        float scale = ((float)Screen.width / Screen.height) / aspect; // 画面とカメラの比率の差分
        Rect rect = new Rect(0, 0, 1, 1); // 生成するカメラのrectの値

        // 比率で黒帯のできる方向を調整
        if (1f > scale) // 上下に黒帯
        {
            rect.x = 0;
            rect.y = (1f - scale) / 2f;
            rect.width = 1f;
            rect.height = scale;
        }
        else // 左右に黒帯
        {
            float scalewidth = 1f / scale;
            rect.x = (1f - scalewidth) / 2f;
            rect.y = 0;
            rect.width = scalewidth;
            rect.height = 1f;
        }

        return rect;
    }
}
