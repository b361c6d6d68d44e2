/*
 * Marks the monster as online on Awake and spreads its death. Die tells the other clients, and
 * RpcDie stops Photon syncing on each of them before killing the local copy.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

public class MonsterOnlineController : Photon.MonoBehaviour {
    Health health;

    // Use this for initialization
    void Awake() {
        GetComponent<BaseMonster>().isOnline = true;
    }

    // Use this for initialization
    void Start() {
        health = GetComponent<Health>();
    }

    // Update is called once per frame
    void Update() {

    }

    public void Die() {
        photonView.RPC("RpcDie", PhotonTargets.Others);
    }

    [PunRPC]
    public void RpcDie() {
        // Disabling the view and clearing its observed list stops further state updates from
        // reaching the dying monster.
        GetComponent<PhotonView>().enabled = false;
        GetComponent<PhotonView>().ObservedComponents.Clear();
        if (GetComponent<PhotonTransformView>() != null)
            GetComponent<PhotonTransformView>().enabled = false;
        
        // Skipped if this copy has already died locally.
        if (!GetComponent<BaseMonster>().IsDie)
            GetComponent<BaseMonster>().Die();
    }
}
