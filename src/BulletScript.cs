using UnityEngine;

public class BulletScript : MonoBehaviour {

    public float speedMove;
    public bool isControllable;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        if (isControllable) {
            // Moves right only on the client that spawned it; other copies don't move themselves.
            transform.position += new Vector3(1f, 0f, 0f) * speedMove * Time.deltaTime;
        }
    }
}
