/*
 * Drives a non-shooting enemy that picks one of two patterns on Start: a straight leftward drift
 * at a random speed (8 times in 10) or a leftward glide with a sine wobble (2 in 10). FixedUpdate
 * advances the chosen pattern. OnTriggerEnter2D applies story-mode damage from shotpower or
 * single-point versus hits, and pays the kill score to StageDirector or to the shooting player.
 * The enemy is destroyed once no camera renders it.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    GameObject stagedirector;

    [SerializeField]
    private GameObject explosionPrefab;

    [SerializeField]
    private AudioClip EnemyExplosionSE01;
    [SerializeField]
    private AudioClip EnemyHitSE;

    [SerializeField]
    private int EnemyHp = 5;

    [SerializeField]
    private int EnemyScore = 100;

    private float EnemySpeed;

    [SerializeField]
    private float MinSpeed = -3f;
    [SerializeField]
    private float MaxSpeed = -5f;

    private int EnemyType;

    [SerializeField]
    private float moveSpeed = 5f;
    [SerializeField]
    private float frequency = 20f;
    [SerializeField]
    private float magnitude = 0.5f;

    private Vector3 pos;
    private Vector3 localScale;

    // Use this for initialization
    void Start()
    {
        // stagedirector stays null in versus mode, which never reaches the code that uses it.
        if(GameDirector.vsmode==false){
            this.stagedirector=GameObject.Find ("StageDirector");
        }
        pos = transform.position;
        localScale = transform.localScale;

        // Gives 1 to 10, since integer Range leaves out 11. Values 1 and 2 pick the wobble, so it
        // appears one time in five.
        int RandomType = Random.Range(1, 11);

        // Adds the shared bonus HP, so with an enemymaxhp of 2 a default enemy needs 7 damage.
        EnemyHp += GameDirector.enemymaxhp;

        if (RandomType <= 2)
        {
            EnemyType = 2;
        }
        else
        {
            EnemyType = 1;

            EnemySpeed = Random.Range(MinSpeed, MaxSpeed);
        }
    }

    private void FixedUpdate()
    {
        if (EnemyType == 1)
        {
            EnemyType01();
        }
        else if (EnemyType == 2)
        {
            EnemyType02();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(GameDirector.vsmode==false){
            if (other.gameObject.tag == "playerbullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                EnemyHp -= GameDirector.shotpower;
                Destroy(other.gameObject);
                // Passes only on the hit that crosses from above zero to zero or below. HP 3 and
                // shotpower 5 give -2, and -2+5 > 0, so the enemy dies. Any later overlap in the
                // same frame fails the second test.
                if (EnemyHp <= 0 && EnemyHp + GameDirector.shotpower > 0)
                {
                    stagedirector.GetComponent<StageDirector>().enemygekiha(EnemyScore);

                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);

                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);

                    Destroy(gameObject);
                }
            }
        }else if(GameDirector.vsmode==true){
            if (other.gameObject.tag == "p1_bullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                // Versus hits always cost 1 HP, and the exact-zero test below fires only once.
                EnemyHp -= 1;
                Destroy(other.gameObject);
                if (EnemyHp == 0)
                {
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);

                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                    GameDirector.p1_score += EnemyScore;

                    Destroy(gameObject);
                }
            }else if (other.gameObject.tag == "p2_bullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                EnemyHp -= 1;
                Destroy(other.gameObject);
                if (EnemyHp == 0)
                {
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);

                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                    GameDirector.p2_score += EnemyScore;

                    Destroy(gameObject);
                }
            }
        }
        
    }

    void EnemyType01()
    {
        // Translate moves along the local x axis; with the default bounds the speed is negative,
        // so the enemy drifts left.
        transform.Translate(EnemySpeed * Time.deltaTime, 0, 0);
    }

   void EnemyType02()
    {
        pos -= transform.right * Time.deltaTime * moveSpeed;
        // The sine term is added to the advancing base point each step instead of building up,
        // which gives a wobble of ±magnitude around a straight line.
        transform.position = pos + transform.up * Mathf.Sin(Time.time * frequency) * magnitude;
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
