/*
 * When isControllable is set, moves its object with the Horizontal and Vertical input axes, and on
 * Space spawns a networked Bullet at its position.
 */
using UnityEngine;

public class ObjectController : MonoBehaviour {

    public float speedMove;
    public bool isControllable;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        if (isControllable) {
            float moveHorizontal = Input.GetAxis("Horizontal");
            float moveVertical = Input.GetAxis("Vertical");
            transform.position += new Vector3(moveHorizontal, moveVertical, 0f) * speedMove * Time.deltaTime;
            if (Input.GetKeyDown(KeyCode.Space)) {
                GameObject bullet = PhotonNetwork.Instantiate("Bullet", transform.position, Quaternion.identity, 0);
                // Only the instance returned to this client gets the flag, so this client drives
                // that bullet's movement.
                bullet.GetComponent<BulletScript>().isControllable = true;
            }
        }
    }
}
