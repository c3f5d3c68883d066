/*
 * Moves a clickable object by hiding it and showing it at a new position hideTime seconds later; a
 * click destroys its parent instead.
 */
using UnityEngine;

public class WavePoint : MonoBehaviour {

    public float hideTime = 0.1f;

    private Vector3 nextPos;
    private WaveStates waveState;
    private float becameHiddenTime;

    private void Start() {
        nextPos = Vector3.zero;
    }

    private void Update() {
        // Example: hidden at time 2.0 with hideTime 0.1, it reappears on the first frame at or
        // after 2.1.
        if (waveState == WaveStates.Hidden && Time.time >= becameHiddenTime + hideTime) {
            waveState = WaveStates.Static;
            transform.position = nextPos;
            GetComponent<Renderer>().enabled = true;
        }
    }

    private void OnMouseDown() {
        Main.lastInteractTime = Time.time;

        // The parent is taken out of Main's list before being destroyed.
        GameObject.Find("Main").GetComponent<Main>().RemoveWaveParentFromList(transform.parent.gameObject);
        Destroy(transform.parent.gameObject);
    }

    /// <summary>
    /// Calling this again while hidden replaces the target and restarts the delay.
    /// </summary>
    public void Move(Vector3 newPos) {
        nextPos = newPos;
        GetComponent<Renderer>().enabled = false;
        waveState = WaveStates.Hidden;
        becameHiddenTime = Time.time;
    }
}
