using UnityEngine;

/// <summary>
/// Item object that can be removed by another script calling itemdestroy.
/// </summary>
public class VS_p1itemcontroller : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void itemdestroy()
    {
        Destroy(this.gameObject);
    }
}
