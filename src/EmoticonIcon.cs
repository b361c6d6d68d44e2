/*
 * One icon in the emoticon picker. Disappear sets the animator's Disappear flag to play its exit,
 * and Invisible deactivates the GameObject.
 */
using DG.Tweening;
using UnityEngine;

public class EmoticonIcon : MonoBehaviour {
    public Vector3 startPos;
    public Vector3 endPos;
    public float timeMove;

    private Vector3 start, target;

    void OnEnable() {
    }

    public void Disappear() {
        MoreMountains.Tools.MMAnimator.UpdateAnimatorBool(GetComponent<Animator>(), "Disappear", true);
    }

    public void Invisible() {
        gameObject.SetActive(false);
    }
}
