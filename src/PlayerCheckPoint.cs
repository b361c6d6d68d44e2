using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class PlayerCheckPoint : MonoBehaviour
{
    /// <summary>
    /// Stored position only; nothing in this class reads or changes it.
    /// </summary>
    public Vector3 savePoint;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
