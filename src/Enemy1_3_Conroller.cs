/*
 * Controls a small enemy that flies along its tilted local x axis with a speed multiplied by a
 * factor every physics step. Start adds difficulty HP and tilts it by spawn height. Hits work two
 * ways: in single play player bullets cost shotpower HP and the kill scores through the
 * StageDirector; in versus mode each bullet costs one HP and the bullet's owner, P1 or P2, gets
 * the score.
 */
using UnityEngine;

public class Enemy1_3_Conroller : MonoBehaviour
{
    GameObject stagedirector;     // StageDirectorオブジェクト

    [SerializeField]
    private int EnemyHp = 3;      // 敵のHP

    [SerializeField]
    private int EnemyScore = 500; // 敵のスコア

    [SerializeField]
    private GameObject explosionPrefab;      // 爆発
    [SerializeField]
    private AudioClip EnemyExplosionSE01;    // 敵が爆発するときのSE
    [SerializeField]
    private AudioClip EnemyHitSE;            // 敵に当たるときのSE

    [SerializeField]
    private float speedx;
    [SerializeField]
    private float speed;
    void Start()
    {
        if (GameDirector.vsmode == false)
        {
            // Only single play uses the director, so in versus mode this stays unset.
            stagedirector = GameObject.Find("StageDirector");
        }
        // Adds one HP per difficulty step, unlike the bosses' ten.
        EnemyHp += GameDirector.enemymaxhp;

        // Thresholds are checked from the outside in: y 4 tilts 25 degrees, y 2 tilts 15, and
        // anything from -1.5 to 1.5 stays level.
        if(transform.position.y > 3.5f)
        {
            transform.Rotate(new Vector3(0, 0, 25f));
        }
        else if(transform.position.y > 1.5f)
        {
            transform.Rotate(new Vector3(0, 0, 15f));
        }
        else if(transform.position.y < -3.5f)
        {
            transform.Rotate(new Vector3(0, 0, -25f));
        }
        else if(transform.position.y < -1.5f)
        {
            transform.Rotate(new Vector3(0, 0, -15f));
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        transform.Translate(speedx * Time.deltaTime, 0f, 0f);
        // Compounds each step: a factor above 1 speeds up, below 1 slows down; 1.02 multiplies
        // speed by about 2.7 over 50 steps.
        speedx *= speed;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // 対戦モードじゃないとき
        if (GameDirector.vsmode == false)
        {
            // 自弾にあたった場合
            if (other.gameObject.tag == "playerbullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                EnemyHp -= GameDirector.shotpower;

                Destroy(other.gameObject);

                // The hit that takes HP to zero or below kills, and only that one.
                if (EnemyHp <= 0 && EnemyHp + GameDirector.shotpower > 0)
                {
                    stagedirector.GetComponent<StageDirector>().enemygekiha(EnemyScore);

                    // 爆発SE
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);

                    // 爆発のAnimationを出現 
                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);


                    Destroy(gameObject);
                }
            }
        }

        // 対戦モード
        else if (GameDirector.vsmode == true)
        {
            // P１の弾が当たっていたら
            if (other.gameObject.tag == "p1_bullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                EnemyHp--;

                Destroy(other.gameObject);

                // Each hit removes exactly one HP, so from a positive start 0 is reached on
                // exactly one hit; shotpower plays no part here.
                if (EnemyHp == 0)
                {
                    // 爆発SE
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);

                    // 爆発のAnimationを出現 
                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                    GameDirector.p1_score += EnemyScore;

                    Destroy(gameObject);
                }
            }

            // P2の弾が当たっていたら
            else if (other.gameObject.tag == "p2_bullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                EnemyHp--;

                Destroy(other.gameObject);

                if (EnemyHp == 0)
                {
                    // 爆発SE
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);

                    // 爆発のAnimationを出現 
                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                    GameDirector.p2_score += EnemyScore;

                    Destroy(gameObject);
                }
            }
        }
    }

    void OnBecameInvisible()
    {
        // Only objects that leave the view left of x 9 are removed; one that goes unseen at x 9 or
        // more, on the right side, stays.
        if(transform.position.x < 9f)
        {
            Destroy(gameObject);
        }
    }
}
