/*
 * Runs the game loop. While waves are unpaused, it spawns a Wave from a random edge every 8 to 12
 * seconds by default, never from the same edge twice in a row. It keeps spawned waves in waveList
 * so that Won, GameOver and the idle reset can destroy them all. pauseWaves and nextWaveTime are
 * static so that AlienMessage can start spawning through UnpauseWaves. It also holds the materials
 * Wave uses to color its points.
 */
using UnityEngine;
using System.Collections.Generic;

public class Main : MonoBehaviour {
    public Object wavePrefab;

    public new Camera camera;

    /// <summary>
    /// Starts true, so nothing spawns until StartGame or UnpauseWaves clears it.
    /// </summary>
    public static bool pauseWaves = true;
    public static float nextWaveTime;
    public int initWaveTimerLow = 1;
    public int initWaveTimerHigh = 3;
    public int newWaveTimerLow = 8;
    public int newWaveTimerHigh = 12;

    private bool beingDragged;
    private Vector3 dragStartPos;

    private List<GameObject> objectsHitByDrag;

    public Material blueMaterial;
    public Material cyanMaterial;
    public Material greenMaterial;
    public Material orangeMaterial;
    public Material pinkMaterial;
    public Material redMaterial;
    public Material yellowMaterial;

    public static float lastInteractTime;
    public int idleTime = 15;
    public static bool gameIsIdle;
    public List<GameObject> waveList;
    
    private int lastDir = -1;
    public static void UnpauseWaves(int interval) {
        pauseWaves = false;
        // The delay replaces any pending spawn time; the welcome message passes 5.
        nextWaveTime = Time.time + interval;
    }

	// Use this for initialization
	void Start () {
        objectsHitByDrag = new List<GameObject>();
        // Int Random.Range excludes its maximum, hence the +1: the defaults give 1, 2 or 3
        // seconds.
        nextWaveTime = Random.Range(initWaveTimerLow, initWaveTimerHigh + 1);
        waveList = new List<GameObject>();
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }

        // Runs once for each idleTime seconds without a tap on a wave: it clears and pauses the
        // waves, and a click then starts the game.
        if (Time.time - lastInteractTime >= idleTime) {
            gameIsIdle = true;
            ResetGame();
        }
        if (gameIsIdle && Input.GetMouseButtonDown(0)) {
            StartGame();
        }
        

        if (!pauseWaves && Time.time >= nextWaveTime) {
            nextWaveTime = Time.time + Random.Range(newWaveTimerLow, newWaveTimerHigh + 1);
            int randDir = Random.Range(0, 4);
            // Bumps a repeated direction to the next one, wrapping 3 to 0; e.g. last 3 and a roll
            // of 3 gives 0. lastDir starts at -1, so the first roll always stands.
            while (randDir == lastDir) {
                randDir++;
                if (randDir >= 4) {
                    randDir = 0;
                }
            }
            lastDir = randDir;
            // Vertical waves start 12 units above or below the centre, and horizontal ones 24
            // units to the side.
            int waveInitPos = 12;
            WaveType waveType = GetRandomWaveType();

            if (randDir == 0) { // Down
                Vector3 initWave = new Vector3(0f, waveInitPos, 0f);
                GameObject wave = Object.Instantiate(wavePrefab, initWave, Quaternion.identity) as GameObject;
                // The speed argument becomes moveIntervals, the seconds between point moves, so
                // the 1.5 factor slows vertical waves to 0.06 to 0.18 seconds, against 0.04 to
                // 0.12.
                wave.GetComponent<Wave>().SetProperties(GetRandomWaveSize(), GetRandomCrestSize(), GetRandomWaveSpeed() * 1.5f, WaveDirection.Down, waveType);
                waveList.Add(wave);
            }

            if (randDir == 1) { // Up
                Vector3 initWave = new Vector3(0f, -waveInitPos, 0f);
                GameObject wave = Object.Instantiate(wavePrefab, initWave, Quaternion.identity) as GameObject;
                wave.GetComponent<Wave>().SetProperties(GetRandomWaveSize(), GetRandomCrestSize(), GetRandomWaveSpeed() * 1.5f, WaveDirection.Up, waveType);
                waveList.Add(wave);
            }

            if (randDir == 2) { // Left
                Vector3 initWave = new Vector3(waveInitPos * 2, 0f, 0f);
                GameObject wave = Object.Instantiate(wavePrefab, initWave, Quaternion.identity) as GameObject;
                wave.GetComponent<Wave>().SetProperties(GetRandomWaveSize(), GetRandomCrestSize(), GetRandomWaveSpeed(), WaveDirection.Left, waveType);
                waveList.Add(wave);
            }

            if (randDir == 3) { // Right
                Vector3 initWave = new Vector3(-waveInitPos * 2, 0f, 0f);
                GameObject wave = Object.Instantiate(wavePrefab, initWave, Quaternion.identity) as GameObject;
                wave.GetComponent<Wave>().SetProperties(GetRandomWaveSize(), GetRandomCrestSize(), GetRandomWaveSpeed(), WaveDirection.Right, waveType);
                waveList.Add(wave);
            }
        }
    }

    public void Won() {
        foreach (GameObject wp in waveList) {
            Destroy(wp);
        }
        waveList.Clear();
        pauseWaves = true;
        GameObject.Find("Alien").GetComponent<Alien>().nextMessageId = "won";
    }

    public void GameOver() {
        foreach (GameObject wp in waveList) {
            Destroy(wp);
        }
        waveList.Clear();
        pauseWaves = true;
        GameObject.Find("Alien").GetComponent<Alien>().nextMessageId = "gameOver";
    }

    void StartGame() {
        gameIsIdle = false;
        GameObject.Find("Alien").GetComponent<Alien>().nextMessageId = "welcome";
        pauseWaves = false;
        // Resets the alien's scale, undoing the growth that Alien applies on a win.
        GameObject.Find("Alien").transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
    }

    void ResetGame() {
        // Setting lastInteractTime to now restarts the idle countdown that Update measures.
        lastInteractTime = Time.time;
        foreach (GameObject wp in waveList) {
            Destroy(wp);
        }
        waveList.Clear();
        pauseWaves = true;
    }

    public void RemoveWaveParentFromList(GameObject wp) {
        // List.Remove returns false and changes nothing when the wave is not listed.
        waveList.Remove(wp);
    }

    int GetRandomWaveSize() {
        return Random.Range(6, 13);
    }

    int GetRandomCrestSize() {
        return Random.Range(4, 9);
    }

    float GetRandomWaveSpeed() {
        return (Random.Range(4, 13) / 100f);
    }

    WaveType GetRandomWaveType() {
        // chance runs from 0 to 100, which is 101 values: 31 give Rainbow, 25 Lightning, 25 Shock
        // and 20 Gamma.
        int chance = Random.Range(0, 101);
        WaveType waveType = WaveType.Lightning;
        if (chance <= 30) {
            waveType = WaveType.Rainbow;
        } else if (chance <= 55) {
            waveType = WaveType.Lightning;
        } else if (chance <= 80) {
            waveType = WaveType.Shock;
        } else if (chance <= 100) {
            waveType = WaveType.Gamma;
        }
        return waveType;
    }
}
