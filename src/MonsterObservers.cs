/*
 * Syncs a monster over Photon. The owner writes the flagged transform parts and the AISimpleWalk
 * direction on each serialization tick, and other clients read and apply them straight away, with
 * no smoothing. Values travel by position in the stream, so the four flags must match on every
 * client, and the read order must mirror the write order.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

public class MonsterObservers : Photon.MonoBehaviour {
    public bool positionObserver;
    public bool rotationObserver;
    public bool scaleObserver;
    public bool directionObserver;
    public bool isColliderObserver;

    /// <summary>
    /// Last values received from the owner; they are only written on remote copies.
    /// </summary>
    private Vector3 correctPosition;
    private Vector3 correctRotation;
    private Vector3 correctScale;
    private Vector2 correctDirection;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (!photonView.isMine) {
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        if (stream.isWriting) {
            if (positionObserver) {
                stream.SendNext(transform.position);
            }
            if (rotationObserver) {
                stream.SendNext(transform.localEulerAngles);
            }
            if (scaleObserver) {
                stream.SendNext(transform.localScale);
            }
            if (directionObserver) {
                // Requires an AISimpleWalk on the same GameObject whenever directionObserver is
                // set.
                stream.SendNext(GetComponent<AISimpleWalk>().getDirection());
            }
        }
 else {
            if (positionObserver) {
                correctPosition = (Vector3)stream.ReceiveNext();
                transform.position = correctPosition;
            }
            if (rotationObserver) {
                correctRotation = (Vector3)stream.ReceiveNext();
                transform.localEulerAngles = correctRotation;
            }
            if (scaleObserver) {
                correctScale = (Vector3)stream.ReceiveNext();
                transform.localScale = correctScale;
            }
            if (directionObserver) {
                correctDirection = (Vector2)stream.ReceiveNext();
                GetComponent<AISimpleWalk>().SetDirection(correctDirection);
            }
        }
    }
}
