using UnityEngine;

public class FireworkTimeOut : MonoBehaviour
{
    public float timeOutDefault;
    private float timeOut;
    // Use this for initialization
    private void Awake()
    {
        timeOut = timeOutDefault;
    }
    /// <summary>
    /// Resetting on enable lets a reused firework run its full timeout each time it is shown.
    /// </summary>
    private void OnEnable()
    {
        timeOut = timeOutDefault;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
		if(timeOut >0){
			timeOut -= Time.deltaTime;
		}
		else{
			gameObject.SetActive(false);
		}
    }
}
