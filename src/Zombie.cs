/*
 * Drives one zombie enemy. Start reads the Player and scene managers, sets health and speed from
 * the current day, then after half a second starts an endless movement coroutine. That loop chases
 * the player when close or at night and otherwise wanders in random steps. Contact with the player
 * deals damage on a one-second repeat. Damage, IsDie and Die are public, and Die updates the
 * zombie count and score before removing the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Zombie : UnitSystem {

    private GameObject player;
    private MainCanvas mainCanvas;
    private GameManager gameManager;
    private float walkSpeed;
    private float attackTime;

    // Start is called before the first frame update
    void Start() {
        player = GameObject.Find("Player");
        gameManager = GameObject.Find("Manager").GetComponent<GameManager>();
        mainCanvas = GameObject.Find("MainCanvas").GetComponent<MainCanvas>();
        rigid2D = GetComponent<Rigidbody2D>();
        walkSpeed = 1.2f;
        hp = 15;
        // From day 6 on, zombies get 35 hp and 1.25 speed instead of 15 and 1.2.
        if(mainCanvas.GetDay() >= 6) {
            hp = 35;
            walkSpeed = 1.25f;
        }
        score = 10;
        StartCoroutine("StandCoroutine");
        
    }

    // Update is called once per frame
    void Update() {
    }

    public void Damage(int value) {
        // A hit that would bring hp to zero or below clamps it to 0 and skips the particle effect.
        // With 15 hp, 20 damage leaves 0, while 5 damage leaves 10 and plays particles.
        if(hp - value <= 0) {
            hp = 0;
            return;
        }
        hp -= value;
        GetComponent<ParticleSystem>().Play();
    }

    public bool IsDie() {
        if(hp > 0) return false;
        return true;
    }

    public void Die(int chain) {
        gameManager.DecreaseZombie(1);
        mainCanvas.AddScore(score, chain, transform.position);
        Destroy(gameObject);
    }

    private void WalkAround() {
        // Range with int arguments excludes the upper bound, so rand is 1 to 8 and every case
        // picks one of the eight compass directions.
        int rand = Random.Range(1, 9);
        Vector2 dir = new Vector2(0, 0);
        switch(rand) {
            case 1:
                dir.x = -1 * walkSpeed;
                dir.y = -1 * walkSpeed;
                break;
            case 2:
                dir.x = 0;
                dir.y = -1 * walkSpeed;
                break;
            case 3:
                dir.x = 1 * walkSpeed;
                dir.y = -1 * walkSpeed;
                break;
            case 4:
                dir.x = -1 * walkSpeed;
                dir.y = 0;
                break;
            case 5:
                dir.x = 1 * walkSpeed;
                dir.y = 0;
                break;
            case 6:
                dir.x = -1 * walkSpeed;
                dir.y = 1 * walkSpeed;
                break;
            case 7:
                dir.x = 0;
                dir.y = 1 * walkSpeed;
                break;
            case 8:
                dir.x = 1 * walkSpeed;
                dir.y = 1 * walkSpeed;
                break;
        }
        // Diagonals are scaled by sin 45° (about 0.707) so their speed matches straight moves. For
        // example, (1.2, 1.2) becomes about (0.85, 0.85), which has length 1.2.
        if(dir.x != 0 && dir.y != 0) {
            float x = dir.x * Mathf.Sin(45.0f * Mathf.Deg2Rad);
            float y = dir.y * Mathf.Sin(45.0f * Mathf.Deg2Rad);
            GetComponent<Animator>().SetFloat("Direction_X", x);
            GetComponent<Animator>().SetFloat("Direction_Y", y);
            rigid2D.velocity = new Vector2(x, y);
        }
        else {
            GetComponent<Animator>().SetFloat("Direction_X", dir.x);
            GetComponent<Animator>().SetFloat("Direction_Y", dir.y);
            rigid2D.velocity = dir;
        }
    }

    private void ChasePlayer() {
        float dX = player.transform.position.x - transform.position.x;
        float dY = player.transform.position.y - transform.position.y;
        float rad = Mathf.Atan2(dY, dX);
        // The velocity has length walkSpeed and points at the player. A player straight to the
        // right gives (1.2, 0).
        Vector2 dir = new Vector2(walkSpeed * Mathf.Cos(rad), walkSpeed * Mathf.Sin(rad));
        GetComponent<Animator>().SetFloat("Direction_X", dir.x);
        GetComponent<Animator>().SetFloat("Direction_Y", dir.y);
        rigid2D.velocity = dir;
    }

    private IEnumerator WalkCoroutine() {
        while(true) {
            // Chasing happens within 2 units, or whenever the canvas hour is 21 or later or 3 or
            // earlier, so hour 22 or 2 chases at any distance. The chase re-aims every frame.
            if(Vector2.Distance(transform.position, player.transform.position) <= 2 || mainCanvas.GetHour() >= 21 || mainCanvas.GetHour() <= 3) {
                ChasePlayer();
                yield return null;
                // Sound checks the AudioSource first and plays the groan only when it isn't
                // already playing.
                StartCoroutine("Sound");
            }
            else {
                WalkAround();
                yield return new WaitForSeconds(1);
                // While the player stays beyond 2 units, a wander cycle is 2 seconds moving, then
                // a stop with the audio, then 2 seconds standing. Coming closer ends the cycle
                // early, so the next pass can chase.
                if(Vector2.Distance(transform.position, player.transform.position) > 2) {
                    yield return new WaitForSeconds(1);
                    rigid2D.velocity = new Vector2(0, 0);
                    GetComponent<AudioSource>().Play();
                    yield return new WaitForSeconds(1);
                    if(Vector2.Distance(transform.position, player.transform.position) > 2) {
                        yield return new WaitForSeconds(1);
                    }
                }
            }
        }
    }

    private IEnumerator Sound() {
        if(GetComponent<AudioSource>().isPlaying == false) {
            GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("Sound/SE/zombie_01"));
            yield return null;
        }
    }

    private IEnumerator StandCoroutine() {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("WalkCoroutine");
    }

    void FixedUpdate() {
    }

    /// <summary>
    /// Touching the player costs it 10 at once. OnCollisionStay2D then repeats this after each
    /// further second of contact.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll) {
        if(coll.transform.tag == "Player") {
            coll.gameObject.GetComponent<Player>().Damage(10);
        }
    }

    void OnCollisionStay2D(Collision2D coll) {
        // The timer advances only while touching the player and resets on leaving the player.
        if(coll.transform.tag == "Player") attackTime += Time.deltaTime;
        if(coll.transform.tag == "Player" && attackTime > 1) {
            attackTime = 0;
            coll.gameObject.GetComponent<Player>().Damage(10);
        }   
    }

    void OnCollisionExit2D(Collision2D coll) {
        if(coll.transform.tag == "Player") {
            attackTime = 0;
        }   
    }


}
