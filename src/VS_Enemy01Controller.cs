/*
 * Moves an enemy in one of two patterns and gives its score to whichever player's bullet finishes
 * it. Start rolls 1 to 10: a roll of 1 or 2 (20%) picks the sine-wave type 2, and anything else
 * picks type 1, which moves straight along local x at a random speed. Hit points are the inspector
 * value plus GameDirector.enemymaxhp. The enemy destroys itself when it leaves the camera view.
 */
using UnityEngine;

public class VS_Enemy01Controller: MonoBehaviour
{
    [SerializeField]
    private int EnemyHp = 5;
    [SerializeField]
    private int EnemyScore = 100;
    [SerializeField]
    private AudioClip[]EnemyExplosionSE = new AudioClip[3];
    AudioSource aud;
    public AudioClip EnemyHitSE;
    public GameObject explosionPrefab;
    private float EnemySpeed;
    [SerializeField]
    private float MinSpeed=-3f,MaxSpeed = -5f;

    //type02

    int EnemyType;
    Vector3 pos;
    [SerializeField]
    float moveSpeed = 5.0f, frequency = 20.0f, magnitude = 0.5f;

    Vector3 localScale;


    void Start()
    {
        aud = GetComponent<AudioSource>();
        pos = transform.position;
        localScale = transform.localScale;

        // The int overload excludes 11, so the roll is 1 to 10.
        int rndtype = Random.Range(1, 11);
        EnemyHp+=GameDirector.enemymaxhp;

        if (rndtype<=2){
            EnemyType=2;
        }else{
            EnemyType=1;
            EnemySpeed = Random.Range(MinSpeed, MaxSpeed);
        }
    }

    void FixedUpdate(){
        if (EnemyType == 1) {
            EnemyType01();
        }else if(EnemyType == 2){
            EnemyType02();
        }
    }
    /// <summary>
    /// Each bullet removes 1 hit point and is destroyed. The bullet's tag decides which player
    /// receives EnemyScore.
    /// </summary>
    void OnTriggerEnter2D (Collider2D other){
        if(other.gameObject.tag == "p1_bullet") {
            aud.PlayOneShot(EnemyHitSE);
            EnemyHp -= 1;
            Destroy(other.gameObject);
            if(EnemyHp == 0){
                int rnd = Random.Range(0, EnemyExplosionSE.Length);
                GameDirector.instance.PlayOneShotSE(EnemyExplosionSE[rnd]);
                Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                GameDirector.p1_score += EnemyScore;
                Destroy(gameObject);
            }

        }else if(other.gameObject.tag == "p2_bullet") {
            aud.PlayOneShot(EnemyHitSE);
            EnemyHp -= 1;
            Destroy(other.gameObject);
            if(EnemyHp == 0){
                int rnd = Random.Range(0, EnemyExplosionSE.Length);
                GameDirector.instance.PlayOneShotSE(EnemyExplosionSE[rnd]);
                Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                GameDirector.p2_score += EnemyScore;
                Destroy(gameObject);
            }
        }

    }

    void EnemyType01(){
        // Moves in local space. Time.deltaTime inside FixedUpdate returns the fixed timestep.
        transform.Translate(EnemySpeed*Time.deltaTime, 0, 0);
    }

    /// <summary>
    /// pos is a baseline that moves along -right at moveSpeed. The sine offset along up is added
    /// fresh from that baseline each step, so it does not build up. With a frequency of 20, one
    /// wave takes about 0.31 seconds.
    /// </summary>
    void EnemyType02(){
        pos -= transform.right * Time.deltaTime * moveSpeed;
        transform.position = pos + transform.up * Mathf.Sin(Time.time * frequency) * magnitude;
    }

    /// <summary>
    /// Called when no camera renders the sprite any more, including the editor's scene view camera.
    /// </summary>
    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
