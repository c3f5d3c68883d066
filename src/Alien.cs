/*
 * Drives the player-controlled alien. It spins every frame at spinSpeed, and wave hits raise or
 * lower that speed. At zero or below it explodes and calls Main.GameOver; at 2 or more it calls
 * Main.Won and starts a stepwise takeoff. One counter, materialIndex, is both the ammo count and
 * the index of the material shown, so recharging or firing changes the alien's look. Key presses
 * fire Bullet objects in fixed direction sets, each costing ammo. On a timer it spawns
 * AlienMessage objects under the Canvas, and each expiring message writes back the id of the next
 * one.
 */
using UnityEngine;
using System.Collections.Generic;

public class Alien : MonoBehaviour {
    public List<Material> materials;
    /// <summary>
    /// Ammo count and material index at once: it starts at 6, rises by one per recharge up to
    /// materials.Count - 1, and falls by each shot's cost, clamped at 0.
    /// </summary>
    private int materialIndex = 6;
    /// <summary>
    /// Parent of the last wave that hit, so the several points of one wave count as a single hit;
    /// Start sets it to this object so that no wave matches at first.
    /// </summary>
    private GameObject lastWaveHitBy;
    public float spinSpeed = 1f;
    private float takeoffTimer;
    private float takeoffSpeed = 0.2f;
    /// <summary>
    /// Time of the next message spawn; zero turns messages off, and Start puts the first one at 3
    /// seconds.
    /// </summary>
    private float nextMessageTime;
    private float messageIntervals = 5f;
    public string nextMessageId = "welcome";
    public Object alienMessagePrefab;

    public Object bulletPrefab;
    public Object bulletAltPrefab;
    public Object bulletBPrefab;
    public float bulletRechargeTime = 2.5f;
    public float lastBulletRecharge;

    public Object explodePrefab;

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Wave") {
            if (other.transform.parent.gameObject != lastWaveHitBy) {
                // Rainbow waves speed the spin and the other listed types slow it. From the
                // default 1, three Gamma hits leave about 0.1 and a fourth takes it to about -0.2,
                // which ends the game.
                if (other.transform.parent.GetComponent<Wave>().waveType == WaveType.Rainbow) {
                    spinSpeed += 0.2f;
                } else if (other.transform.parent.GetComponent<Wave>().waveType == WaveType.Lightning) {
                    spinSpeed -= 0.1f;
                } else if (other.transform.parent.GetComponent<Wave>().waveType == WaveType.Shock) {
                    spinSpeed -= 0.2f;
                } else if (other.transform.parent.GetComponent<Wave>().waveType == WaveType.Gamma) {
                    spinSpeed -= 0.3f;
                }
                lastWaveHitBy = other.transform.parent.gameObject;
                // With hitAlien set, the wave's MoveWave stops making new positions and removes
                // one point per step until the wave destroys itself.
                other.transform.parent.GetComponent<Wave>().hitAlien = true;
                other.transform.parent.GetComponent<Wave>().DestroyWavePoint(other.gameObject);

                if (spinSpeed <= 0f) {
                    // bad!
                    GameObject explode;
                    // Four explosion pieces fly up, down, left and right; the last two are turned
                    // a quarter turn about z, so their local up and down become left and right.
                    explode = (GameObject)Object.Instantiate(explodePrefab, transform.position, Quaternion.identity);
                    explode.GetComponent<Bullet>().Setup(WaveDirection.Up);

                    explode = (GameObject)Object.Instantiate(explodePrefab, transform.position, Quaternion.identity);
                    explode.GetComponent<Bullet>().Setup(WaveDirection.Down);

                    explode = (GameObject)Object.Instantiate(explodePrefab, transform.position, Quaternion.identity);
                    explode.transform.Rotate(Vector3.back * 270f);
                    explode.GetComponent<Bullet>().Setup(WaveDirection.Up);

                    explode = (GameObject)Object.Instantiate(explodePrefab, transform.position, Quaternion.identity);
                    explode.transform.Rotate(Vector3.forward * 90f);
                    explode.GetComponent<Bullet>().Setup(WaveDirection.Down);
                    
                    // Only the renderer is hidden, so this component keeps updating and can still
                    // spawn the gameOver message that Main.GameOver queues.
                    GetComponent<Renderer>().enabled = false;
                    GameObject.Find("Main").GetComponent<Main>().GameOver();
                } else if (spinSpeed >= 2f) {
                    // good!
                    GameObject.Find("Main").GetComponent<Main>().Won();
                    // Grows the alien by one unit per axis, e.g. from the 1.5 that StartGame sets
                    // to 2.5; a nonzero takeoffTimer starts the flight in Update.
                    transform.localScale += new Vector3(1f, 1f, 1f);
                    takeoffTimer = Time.time;
                }

            }
        }
    }

	// Use this for initialization
	void Start () {
        lastWaveHitBy = gameObject;
        nextMessageTime = 3f;
	}
	
	// Update is called once per frame
	void Update () {
        // Every takeoffSpeed seconds the alien steps one unit along its local x axis; the spin
        // turns about that same axis, so it does not bend the path.
        if (takeoffTimer != 0f && Time.time >= takeoffTimer + takeoffSpeed) {
            takeoffTimer = Time.time;
            transform.Translate(Vector3.right);
        }

        // Recharges one ammo every bulletRechargeTime seconds; the timer resets even when ammo is
        // full, so no time is banked.
        if (Time.time >= lastBulletRecharge + bulletRechargeTime) {
            lastBulletRecharge = Time.time;
            if (materialIndex < materials.Count - 1) {
                materialIndex++;
                GetComponent<Renderer>().material = materials[materialIndex];
            }
        }

        // Messages live 3 seconds and spawn every 5, so the one that expires sets nextMessageId
        // before the next spawn reads it; an empty id skips the spawn, but the timer still
        // advances.
        if (nextMessageTime != 0f && Time.time >= nextMessageTime) {
            nextMessageTime = Time.time + messageIntervals;
            if (nextMessageId != string.Empty) {
                // Spawns at a whole-number point with x from -15 to 15 and y from -10 to 10.
                GameObject alienMsg = Object.Instantiate(alienMessagePrefab, new Vector3(GetRandomMsgLocX(), GetRandomMsgLocY(), 1), Quaternion.identity) as GameObject;
                alienMsg.transform.parent = GameObject.Find("Canvas").transform;
                alienMsg.GetComponent<AlienMessage>().SetMessage(nextMessageId);
            }
        }

        // Only the first pressed key in this chain is handled each frame. A shot fires only if the
        // ammo covers its whole cost: Space fires four bulletBPrefab shots for 4, and otherwise
        // nothing happens.
        if (Input.GetKeyDown(KeyCode.Space)) {
            if (HasBullets(4)) {
                GameObject bullet;
                bullet = (GameObject)Object.Instantiate(bulletBPrefab, transform.position, Quaternion.identity);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Up);

                bullet = (GameObject)Object.Instantiate(bulletBPrefab, transform.position, Quaternion.identity);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Down);

                bullet = (GameObject)Object.Instantiate(bulletBPrefab, transform.position, Quaternion.identity);
                bullet.transform.Rotate(Vector3.back * 270f);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Up);

                bullet = (GameObject)Object.Instantiate(bulletBPrefab, transform.position, Quaternion.identity);
                bullet.transform.Rotate(Vector3.forward * 90f);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Down);

                UseBullets(4);
            }
        } else if (Input.GetKeyDown(KeyCode.W)) {
            if (HasBullets(2)) {
                GameObject bullet;
                // W and S both fire an up and a down shot for 2 ammo, only in a different order; A
                // and D do the same with left and right.
                bullet = (GameObject)Object.Instantiate(bulletPrefab, transform.position, Quaternion.identity);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Up);

                bullet = (GameObject)Object.Instantiate(bulletPrefab, transform.position, Quaternion.identity);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Down);

                UseBullets(2);
            }
        } else if (Input.GetKeyDown(KeyCode.S)) {
            if (HasBullets(2)) {
                GameObject bullet;
                bullet = (GameObject)Object.Instantiate(bulletPrefab, transform.position, Quaternion.identity);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Down);

                bullet = (GameObject)Object.Instantiate(bulletPrefab, transform.position, Quaternion.identity);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Up);

                UseBullets(2);
            }
        } else if (Input.GetKeyDown(KeyCode.A)) {
            if (HasBullets(2)) {
                GameObject bullet;
                bullet = (GameObject)Object.Instantiate(bulletPrefab, transform.position, Quaternion.identity);
                bullet.transform.Rotate(Vector3.back * 270f);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Up);

                bullet = (GameObject)Object.Instantiate(bulletPrefab, transform.position, Quaternion.identity);
                bullet.transform.Rotate(Vector3.forward * 90f);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Down);

                UseBullets(2);
            }
        } else if (Input.GetKeyDown(KeyCode.D)) {
            if (HasBullets(2)) {
                GameObject bullet;
                bullet = (GameObject)Object.Instantiate(bulletPrefab, transform.position, Quaternion.identity);
                bullet.transform.Rotate(Vector3.forward * 90f);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Down);

                bullet = (GameObject)Object.Instantiate(bulletPrefab, transform.position, Quaternion.identity);
                bullet.transform.Rotate(Vector3.back * 270f);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Up);

                UseBullets(2);
            }
        } else if (Input.GetKeyDown(KeyCode.UpArrow)) {
            if (HasBullets(1)) {
                GameObject bullet;
                // Each arrow key fires one bulletAltPrefab shot in its own direction for 1 ammo.
                bullet = (GameObject)Object.Instantiate(bulletAltPrefab, transform.position, Quaternion.identity);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Up);

                UseBullets(1);
            }
        } else if (Input.GetKeyDown(KeyCode.DownArrow)) {
            if (HasBullets(1)) {
                GameObject bullet;
                bullet = (GameObject)Object.Instantiate(bulletAltPrefab, transform.position, Quaternion.identity);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Down);

                UseBullets(1);
            }
        } else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            if (HasBullets(1)) {
                GameObject bullet;
                bullet = (GameObject)Object.Instantiate(bulletAltPrefab, transform.position, Quaternion.identity);
                bullet.transform.Rotate(Vector3.back * 270f);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Up);

                UseBullets(1);
            }
        } else if (Input.GetKeyDown(KeyCode.RightArrow)) {
            if (HasBullets(1)) {
                GameObject bullet;
                bullet = (GameObject)Object.Instantiate(bulletAltPrefab, transform.position, Quaternion.identity);
                bullet.transform.Rotate(Vector3.forward * 90f);
                bullet.GetComponent<Bullet>().Setup(WaveDirection.Down);

                UseBullets(1);
            }
        }

        transform.Rotate(Vector3.left * spinSpeed);
    }

    void UseBullets(int amount) {
        // Subtracts the cost, clamps at 0 and shows the material for the new count; e.g. 6 becomes
        // 2 after a Space shot.
        materialIndex -= amount;
        if (materialIndex < 0) {
            materialIndex = 0;
        }
        GetComponent<Renderer>().material = materials[materialIndex];
    }

    bool HasBullets(int amount) {
        return (materialIndex >= amount);
    }

    int GetRandomMsgLocX() {
        // Int Random.Range excludes its maximum, so 0..30 minus 15 gives -15..15, and likewise
        // -10..10 for y below.
        return (Random.Range(0, 31) - 15);
    }

    int GetRandomMsgLocY() {
        return (Random.Range(0, 21) - 10);
    }
}
