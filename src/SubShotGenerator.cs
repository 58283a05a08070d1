/*
 * Holds an inspector-set array of subshot prefabs; Start and Update are empty.
 */
using UnityEngine;

public class SubShotGenerator : MonoBehaviour
{
    public GameObject[] m_subshotprefab = new GameObject[7];

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
