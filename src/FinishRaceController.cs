using UnityEngine;

/// <summary>
/// Hands out finish slots in order; index counts finishers so far.
/// </summary>
public class FinishRaceController : MonoBehaviour {
    public Transform [] finishPos;
    public int index = 0;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public Transform getFinishPoint(){
        // Returns the current slot, then advances index for the next finisher.
        return finishPos [index ++];
    }
}
