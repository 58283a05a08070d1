/*
 * Homes in on the object named p1_Player at a fixed speed and explodes when player bullets bring
 * its HP to zero, reporting its score to the StageDirector. It does not shoot and has no
 * versus-mode handling, and it is removed once it leaves the camera view.
 */
using UnityEngine;


public class Enemy3_1_Conroller : MonoBehaviour
{
    private GameObject stagedirector;
    [SerializeField] private int EnemyHp = 3;
    [SerializeField] private int EnemyScore=300;
    private GameObject Target;
    [SerializeField] private GameObject explosionPrefab;
    [SerializeField] private AudioClip EnemyExplosionSE;
    [SerializeField] AudioClip EnemyHitSE;
    [SerializeField] private float speed;
    private float stepFloat;

    // Start is called before the first frame update
    void Start()
    {
        Target = GameObject.Find("p1_Player");
        stagedirector = GameObject.Find("StageDirector");
        EnemyHp += GameDirector.enemymaxhp;
    }

    void FixedUpdate()
    {
        stepFloat = Time.deltaTime * speed;
        // The step is speed times the tick length, so speed is in units per second, and
        // MoveTowards stops exactly on the target instead of passing it.
        transform.position = Vector3.MoveTowards(transform.position, Target.transform.position, stepFloat);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "playerbullet")
        {
            GameDirector.instance.PlayOneShotSE(EnemyHitSE);
            EnemyHp -= GameDirector.shotpower;
            Destroy(other.gameObject);
            // The hit that takes HP to zero or below kills, and only that one.
            if (EnemyHp <= 0 && EnemyHp + GameDirector.shotpower > 0)
            {
                stagedirector.GetComponent<StageDirector>().enemygekiha(EnemyScore);
                GameDirector.instance.PlayOneShotSE(EnemyExplosionSE);
                Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
        }
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
