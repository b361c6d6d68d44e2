/*
 * Shows the ready text for 2.5 seconds, then switches it to a green "GO!!!" for half a second
 * before hiding its own object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PanelReadyController : MonoBehaviour
{
    public Text textReady;

    void Start()
    {
        StartCoroutine(IEReady());
    }

    void Update()
    {

    }

    IEnumerator IEReady()
    {
        yield return new WaitForSeconds(2.5f);
        textReady.text = "GO!!!";
        textReady.color = Color.green;
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }
}
