/*
 * Slides the background by scrollSpeed on local x each physics step and snaps it to (startLine, 0,
 * 0) once world x drops below deadLine, looping the image.
 */
using UnityEngine;

public class BGScroll : MonoBehaviour
{
    [SerializeField]
    private float scrollSpeed; //スクロールさせる速度
    [SerializeField]
    private float startLine;   //画像を戻す位置

    [SerializeField]
    private float deadLine;    //画像を右端に戻す基準

    void FixedUpdate()
    {
        Scroll();
    }

    public void Scroll()
    {
        //画像をスクロールさせる
        transform.Translate(scrollSpeed , 0f, 0f);
        //一定以上左へ移動したら右端に戻す
        if(transform.position.x < deadLine)
        {
            transform.position = new Vector3( startLine , 0f, 0f);
        }
    }
}
