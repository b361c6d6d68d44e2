/*
 * Sets up a networked thrown axe from its Photon instantiation data. It picks the sprite, finds
 * the owning player by PhotonView owner id, passes direction and velocity to SimpleProjectile,
 * then pushes the axe forward to make up for the network time since it was spawned. Certain sprite
 * indices also switch on an animated effect. Removal goes through an RPC, so every client destroys
 * its own copy, either at once or after a delay.
 */
using System.Collections;
using UnityEngine;
using MoreMountains.CorgiEngine;

public class AxeOnline : Photon.MonoBehaviour {
    public double timeServer;
    public Sprite[] axeSprites;
    public GameObject effect;
    public RuntimeAnimatorController[] animatorRuntim;
    void Awake() {
        double timeNow = PhotonNetwork.time;
        object[] instantiationData = this.photonView.instantiationData;
        // Instantiation data layout: [0] owner player id, [1] direction, [2] initial velocity, [3]
        // network spawn time, [4] axe sprite index.
        double startAxe = (double)instantiationData[3];
        int axeIndex = (int)instantiationData[4];
        // An out-of-range index keeps the prefab's default sprite.
        if (axeIndex >= 0 && axeIndex < axeSprites.Length) {
            GetComponentInChildren<SpriteRenderer>().sprite = axeSprites[axeIndex];
        }
        // Stays null if no player in the scene has that owner id, and Initialize is then given
        // null.
        GameObject objectParent = null;
        int parentID = (int)instantiationData[0];
        CharacterBehaviorOnline[] players = GameObject.FindObjectsOfType<CharacterBehaviorOnline>();
        for (int i = 0; i < players.Length; i++) {
            if (players[i].GetComponent<PhotonView>().ownerId == parentID) {
                objectParent = players[i].gameObject;
                break;
            }
        }
        Vector2 direction = (Vector2)instantiationData[1];
        Vector2 initialVelocity = (Vector2)instantiationData[2];
        SimpleProjectile projectile = GetComponent<SimpleProjectile>();
        projectile.Initialize(objectParent, direction, initialVelocity);
        // Catch-up move: the distance is (|initial x velocity| + speed) times the elapsed network
        // seconds. With speed 10, initial x velocity -3 and 0.1 s elapsed, the axe moves 1.3 units
        // along its direction.
        this.transform.Translate(projectile.Direction * ((Mathf.Abs(projectile.InitialVelocity.x) + projectile.Speed) * 1f * (float)(timeNow - startAxe)), Space.Self);
        // Indices 10, 12, 20 and 13 map to animator controllers 0 to 3 in that order; other
        // indices leave the effect as the prefab has it.
        if (axeIndex == 10) {
            effect.SetActive(true);
            effect.GetComponent<Animator>().runtimeAnimatorController = animatorRuntim[0];
        }
        if (axeIndex == 12) {
            effect.SetActive(true);
            effect.GetComponent<Animator>().runtimeAnimatorController = animatorRuntim[1];
        }
        if (axeIndex == 20) {
            effect.SetActive(true);
            effect.GetComponent<Animator>().runtimeAnimatorController = animatorRuntim[2];
        }
        if (axeIndex == 13) {
            effect.SetActive(true);
            effect.GetComponent<Animator>().runtimeAnimatorController = animatorRuntim[3];
        }
   }

    void Update() {
    }

    public void DestroyAxe() {
        // Sent to All, so the caller's own copy is destroyed by the same RPC as everyone else's.
        photonView.RPC("RpcDestroy", PhotonTargets.All);
    }

    [PunRPC]
    void RpcDestroy() {
        Destroy(gameObject);
    }

    public void DestroyAxeDelay(float timeDelay) {
        StartCoroutine(IEDelayForDestroy(timeDelay));
    }

    IEnumerator IEDelayForDestroy(float timeDelay) {
        yield return new WaitForSeconds(timeDelay);
        DestroyAxe();
    }
}
