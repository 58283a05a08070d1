using UnityEngine;

public class Boss3_bulletConroller : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Moves along its local x axis, so a negative speedx sends it left.
        transform.Translate(speedx * Time.deltaTime, 0f, 0f);
    }

    void OnBecameInvisible()
    {
        // It is removed only when it leaves past the left side, so an object that starts
        // off-screen on the right survives.
        if(transform.position.x < -10f)
        {
            Destroy(gameObject);
        }
    }

    [SerializeField]
    private float speedx;
}
