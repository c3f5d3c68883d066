/*
 * Builds one travelling wave as a line of WavePoint children and moves it by leapfrogging. Every
 * moveIntervals seconds, the rearmost point jumps a full wave length ahead, shifted sideways by a
 * crest offset that swings back and forth, so the points trace a zigzag. SetProperties must run
 * right after Instantiate, as Main does, because it creates the points and sets the step axis.
 * Once an Alien collision sets hitAlien, each step removes one point instead, and the wave object
 * is destroyed with its last point.
 */
using UnityEngine;
using System.Collections.Generic;

public class Wave : MonoBehaviour {

    /// <summary>
    /// Prefab for each point, not for the wave itself.
    /// </summary>
    public Object wavePrefab;
    public List<Material> waveMaterials;
    public int waveSize = 10;
    public int crestSize = 10;
    public float moveIntervals = 0.5f;
    public List<WavePoint> wavePoints;
    /// <summary>
    /// Index of the next point to move; counting down and wrapping picks the rearmost point while
    /// all points remain.
    /// </summary>
    private int moveIndex;
    /// <summary>
    /// Bounces between 1 and crestSize; its distance from crestSize / 2 is the sideways shift of
    /// the next moved point.
    /// </summary>
    private int crestIndex;
    private bool crestReverse;
    private float lastMoveTime;
    public WaveDirection waveDirection = WaveDirection.Down;
    public WaveType waveType = WaveType.Lightning;
    public bool hitAlien;
    private Vector3 lastMovePoint;
    private int xShift;
    private int yShift;

    public void SetProperties(int wSize, int cSize, float mIntervals, WaveDirection wDirection, WaveType wType) {
        this.waveSize = wSize;
        this.crestSize = cSize;
        this.moveIntervals = mIntervals;
        this.waveDirection = wDirection;
        this.waveType = wType;

        // Must run before the loop below, which indexes waveMaterials.
        SetupWaveType();

        // New points are laid out opposite to the travel direction, so index 0 leads; e.g. a Down
        // wave spawned at y 12 with size 6 lays points at y 12 to 17.
        switch(wDirection) {
            case WaveDirection.Down:
                yShift = 1;
                break;
            case WaveDirection.Up:
                yShift = -1;
                break;
            case WaveDirection.Right:
                xShift = -1;
                break;
            case WaveDirection.Left:
                xShift = 1;
                break;
        }

        wavePoints = new List<WavePoint>();
        int materialIndex = 0;
        for (int i = 0; i < waveSize; i++) {
            GameObject waveChildObj = (GameObject)Object.Instantiate(wavePrefab, new Vector3(transform.position.x + (xShift * i), transform.position.y + (yShift * i), transform.position.z), Quaternion.identity);
            wavePoints.Add(waveChildObj.GetComponent<WavePoint>());
            // Materials repeat in order; a Rainbow wave of 6 points gets blue, cyan, orange, pink,
            // blue, cyan.
            waveChildObj.GetComponent<Renderer>().material = waveMaterials[materialIndex];
            materialIndex++;
            if (materialIndex >= waveMaterials.Count) {
                materialIndex = 0;
            }
            // Parenting makes transform.childCount the point count, which MoveWave uses as the
            // jump distance.
            waveChildObj.transform.parent = transform;
        }

        moveIndex = wavePoints.Count - 1;
        // crestReverse is false on a new wave, so this starts one below the middle; e.g. crestSize
        // 8 gives 3.
        crestIndex = (crestSize / 2);
        if (!crestReverse) {
            crestIndex--;
        } else {
            crestIndex++;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // At most one point moves per frame, so intervals shorter than a frame act like one frame.
        if (Time.time >= this.lastMoveTime + this.moveIntervals) {
            MoveWave();
            this.lastMoveTime = Time.time;
        }
	}

    public void DestroyWavePoint(GameObject wp) {
        // Called by Alien for the point it touched and by MoveWave after a hit; the last removal
        // destroys the wave.
        wavePoints.Remove(wp.GetComponent<WavePoint>());
        Destroy(wp);
        if (wavePoints.Count == 0) {
            Destroy(this.gameObject);
        }
    }

    void MoveWave() {
        if (!this.hitAlien) {
            int crestPosShift = 0;
            float lastX = 0, lastY = 0, lastZ = 0;
            switch (this.waveDirection) {
                case WaveDirection.Down: // Y going down
                    // The shift is crestIndex minus the middle; with crestSize 8 it runs from -3
                    // to 4. Vertical waves shift on x (negated for Up), and horizontal ones shift
                    // on y.
                    if (crestIndex > (crestSize / 2)) {
                        crestPosShift = (crestIndex - (crestSize / 2));
                    } else {
                        crestPosShift = (crestIndex - (crestSize / 2));
                    }
                    lastX = transform.position.x + crestPosShift;
                    // The point jumps childCount units past its own spot; with 10 points one unit
                    // apart, the rearmost lands one unit ahead of the leader.
                    lastY = wavePoints[moveIndex].transform.position.y - transform.childCount;
                    lastZ = wavePoints[moveIndex].transform.position.z;
                    this.lastMovePoint = new Vector3(lastX, lastY, lastZ);
                    break;
                case WaveDirection.Up: // Y going up
                    if (crestIndex > (crestSize / 2)) {
                        crestPosShift = (crestIndex - (crestSize / 2));
                    } else {
                        crestPosShift = (crestIndex - (crestSize / 2));
                    }
                    lastX = transform.position.x - crestPosShift;
                    lastY = wavePoints[moveIndex].transform.position.y + transform.childCount;
                    lastZ = wavePoints[moveIndex].transform.position.z;
                    this.lastMovePoint = new Vector3(lastX, lastY, lastZ);
                    break;
                case WaveDirection.Right: // X going right
                    if (crestIndex > (crestSize / 2)) {
                        crestPosShift = (crestIndex - (crestSize / 2));
                    } else {
                        crestPosShift = (crestIndex - (crestSize / 2));
                    }
                    lastX = wavePoints[moveIndex].transform.position.x + transform.childCount;
                    lastY = transform.position.y + crestPosShift;
                    lastZ = wavePoints[moveIndex].transform.position.z;
                    this.lastMovePoint = new Vector3(lastX, lastY, lastZ);
                    break;
                case WaveDirection.Left: // X going left
                    if (crestIndex > (crestSize / 2)) {
                        crestPosShift = (crestIndex - (crestSize / 2));
                    } else {
                        crestPosShift = (crestIndex - (crestSize / 2));
                    }
                    lastX = wavePoints[moveIndex].transform.position.x - transform.childCount;
                    lastY = transform.position.y + crestPosShift;
                    lastZ = wavePoints[moveIndex].transform.position.z;
                    this.lastMovePoint = new Vector3(lastX, lastY, lastZ);
                    break;
            }
        }

        if (wavePoints.Count > 0) {
            // Removals can leave moveIndex past the end, so it is pulled back to the last point.
            if (moveIndex >= wavePoints.Count) moveIndex = wavePoints.Count - 1;
            wavePoints[moveIndex].Move(this.lastMovePoint);
        }

        // After a hit, the point just moved to the last computed spot is removed, while moveIndex
        // and the crest stay put.
        if (hitAlien) {
            DestroyWavePoint(wavePoints[moveIndex].gameObject);
        }

        // reduce moveIndex by 1
        if (!hitAlien) {
            moveIndex--;
            if (moveIndex < 0) {
                moveIndex = transform.childCount - 1;
            }

            // calculate crest pos
            if (crestIndex == 1) {
                crestReverse = true;
            } else if (crestIndex == crestSize) {
                crestReverse = false;
            }
            // The crest reverses at both ends: with crestSize 8 and a start of 3, the used values
            // run 3, 2, 1, 2 up to 8, then 7 and down again.
            if (!crestReverse) {
                crestIndex--;
            } else {
                crestIndex++;
            }
        }
    }

    public void SetupWaveType() {
        waveMaterials = new List<Material>();
        // Colors come from Main's material fields: Rainbow gets four, Radio blue, Lightning
        // yellow, Shock red, and any other type, such as Gamma, green.
        switch (this.waveType) {
            case WaveType.Rainbow:
                waveMaterials.Add(GameObject.Find("Main").GetComponent<Main>().blueMaterial);
                waveMaterials.Add(GameObject.Find("Main").GetComponent<Main>().cyanMaterial);
                waveMaterials.Add(GameObject.Find("Main").GetComponent<Main>().orangeMaterial);
                waveMaterials.Add(GameObject.Find("Main").GetComponent<Main>().pinkMaterial);
                break;
            case WaveType.Radio:
                waveMaterials.Add(GameObject.Find("Main").GetComponent<Main>().blueMaterial);
                break;
            case WaveType.Lightning:
                waveMaterials.Add(GameObject.Find("Main").GetComponent<Main>().yellowMaterial);
                break;
            case WaveType.Shock:
                waveMaterials.Add(GameObject.Find("Main").GetComponent<Main>().redMaterial);
                break;
            default:
                waveMaterials.Add(GameObject.Find("Main").GetComponent<Main>().greenMaterial);
                break;
        }
    }
}
