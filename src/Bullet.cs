/*
 * Moves a projectile one unit in its own local space at fixed intervals. When it touches a wave
 * point, it destroys that point's whole wave if the bullet's tag matches the wave type. Setup must
 * set the direction right after Instantiate; because movement is local, a rotation applied at
 * spawn turns up and down into left and right.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public float bulletSpeed = 0.5f;
    public WaveDirection bulletDirection;
    private float lastMovement;

    public void Setup(WaveDirection bDirection) {
        this.bulletDirection = bDirection;
    }

	// Use this for initialization
	void Start () {
	}

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Wave") {
            // Each tag clears one wave type plus Rainbow; on a mismatch, both the bullet and the
            // wave carry on.
            if (tag == "Bullet") {
                if (other.transform.parent.GetComponent<Wave>().waveType == WaveType.Shock || 
                    other.transform.parent.GetComponent<Wave>().waveType == WaveType.Rainbow) {
                    Destroy(other.transform.parent.gameObject);
                    Destroy(gameObject);
                }
            } else if (tag == "BulletAlt") {
                if (other.transform.parent.GetComponent<Wave>().waveType == WaveType.Lightning ||
                    other.transform.parent.GetComponent<Wave>().waveType == WaveType.Rainbow) {
                    Destroy(other.transform.parent.gameObject);
                    Destroy(gameObject);
                }
            } else if (tag == "BulletB") {
                if (other.transform.parent.GetComponent<Wave>().waveType == WaveType.Gamma ||
                    other.transform.parent.GetComponent<Wave>().waveType == WaveType.Rainbow) {
                    Destroy(other.transform.parent.gameObject);
                    Destroy(gameObject);
                }
            }
        }
    }

	// Update is called once per frame
	void Update () {
        // bulletSpeed is the number of seconds between one-unit steps, so a larger value means a
        // slower bullet.
        if (Time.time >= lastMovement + bulletSpeed) {
            lastMovement = Time.time;
            switch (bulletDirection) {
                case WaveDirection.Down:
                    transform.Translate(Vector3.down);
                    break;
                case WaveDirection.Up:
                    transform.Translate(Vector3.up);
                    break;
                case WaveDirection.Left:
                    transform.Translate(Vector3.left);
                    break;
                case WaveDirection.Right:
                    transform.Translate(Vector3.right);
                    break;
            }
        }
	}
}
