using UnityEngine;

/// <summary>
/// Removes the object once no camera renders it.
/// </summary>
public class apple_Controller : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {  
    }

    // Update is called once per frame
    void Update()
    {
    
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
