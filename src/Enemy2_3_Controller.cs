/*
 * Chases the object named p1_Player in a stop-and-go rhythm while firing bullets on a timer, and
 * dies to player bullets. Start caches the target, the animator and StageDirector, then starts the
 * move coroutine, which flips moveflag every second. FixedUpdate moves toward the target only
 * while moveflag is set, but the shot timer keeps running in both phases. There is no versus-mode
 * branch: only "playerbullet" hits count, and a kill always reports to the StageDirector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy2_3_Controller : MonoBehaviour
{
    private GameObject stagedirector;
    [SerializeField] private int EnemyHp = 3;
    [SerializeField] private int EnemyScore=1000;
    private GameObject Target;
    [SerializeField] private GameObject explosionPrefab;
    [SerializeField] private AudioClip EnemyExplosionSE;
    [SerializeField] AudioClip EnemyHitSE;
    [SerializeField] private float speed;
    private float stepFloat;
    [SerializeField] private EnemyBullet01Controller e_shotPrefab;
    [SerializeField] private float e_shotSpeed = 0.15f;
    [SerializeField] private int e_shotCount = 1;
    [SerializeField] private float e_shotInterval = 1f;
    [SerializeField] private float e_shotAngleRange = 0f;
    [SerializeField] private float e_shotTimer = 0;
    private bool moveflag = true;

    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        // Looked up once, but FixedUpdate reads its position every tick, so an object with this
        // name must exist when the enemy starts.
        Target = GameObject.Find("p1_Player");
        animator = GetComponent<Animator>();
        stagedirector = GameObject.Find("StageDirector");
        EnemyHp += GameDirector.enemymaxhp;
        StartCoroutine("move");
    }

    void FixedUpdate()
    {
        if(moveflag == true)
        {
            stepFloat = Time.deltaTime * speed;
            // MoveTowards never passes the target, so the enemy stops on the player rather than
            // overshooting. The step is scaled by the tick length, so speed is in units per
            // second.
            transform.position = Vector3.MoveTowards(transform.position, Target.transform.position, stepFloat);
        }
        
        e_shotTimer += Time.deltaTime;
        if (e_shotTimer < e_shotInterval)
        {
            return;
        }

        e_shotTimer = 0;

        ShootNWay(0, e_shotAngleRange, e_shotSpeed, e_shotCount);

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

    private void ShootNWay(float angleBase, float angleRange, float speed, int count)
    {
        Vector3 localPosition = transform.localPosition;
        Quaternion localRotation = transform.localRotation;

        if (1 < count)
        {
            for (int i = 0; i < count; i++)
            {
                // This is the even fan used by the other shooters; with the default count of 1
                // this branch is skipped and the single bullet goes straight along angleBase.
                float angle = angleBase + angleRange * ((float)i / (count - 1) - 0.5f);
                EnemyBullet01Controller item = Instantiate(e_shotPrefab, localPosition, localRotation);
                item.Init(angle, speed);
            }
        }
        else if(count == 1)
        {
            EnemyBullet01Controller item = Instantiate(e_shotPrefab, localPosition, localRotation);
            item.Init(angleBase, speed);
        }

    }

    private IEnumerator move()
    {
        while (true)
        {
            // Each loop is one second of chasing, then one second paused with the "move" animator
            // flag set, then back to chasing.
            yield return new WaitForSeconds(1f);
            moveflag = false;
            animator.SetBool("move", true);
            yield return new WaitForSeconds(1f);
            animator.SetBool("move", false);
            moveflag = true;
        }
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
