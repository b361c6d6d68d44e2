/*
 * Holds one hidden banana under spawmPos and makes a new one on enable or reset. ThrowBanana
 * releases it with a random horizontal force. Death turns off the collider and animator and sinks
 * the body. A player respawn at a checkpoint calls Reset, which restores it.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

public class MonkeyController : BaseMonster,IPlayerRespawnListener {
    public GameObject spawmPos;
    public GameObject bananaPrefab;
    private GameObject banana;
    public bool Attack = false;
    BoxCollider2D _collider2D;
    Animator _animator;
    public Transform cparrent;
    Vector3 originPos;
    Vector3 originRotation; 
  
    void Awake()
    {
        _collider2D = GetComponent<BoxCollider2D>();
        _animator = GetComponent<Animator>();
        originPos = transform.position;
        originRotation = transform.localEulerAngles;
    }
    private void OnEnable()
    {
        if (banana == null)
        {
            Spawm();
        }
    }
    public void Spawm()
    {
        banana = Instantiate(bananaPrefab);
        banana.transform.parent = spawmPos.transform;
        banana.transform.localPosition = Vector3.zero;
        banana.transform.localEulerAngles = Vector3.zero;
        banana.transform.localScale = Vector3.one;
        banana.GetComponent<SpriteRenderer>().enabled = false;
    }
    public void ThrowBanana()
    {
        if(banana != null )
        {
            banana.transform.parent = null;
            banana.transform.localScale = Vector3.one;
            // The int overload excludes the upper bound, so x is -7 to -4. The sign of cparrent's
            // scale then flips it, so -5 becomes 5 when that scale is negative.
            Vector2 force = new Vector3(Random.Range(-7, -3), 0);
            force.x *= Mathf.Sign(cparrent.transform.localScale.x);
            banana.GetComponent<BananaController>().Init(force);
            banana.GetComponent<SpriteRenderer>().enabled = true;
            // Clearing the reference makes later throws do nothing until Spawm runs again.
            banana = null;
        }
    }
   public override  void Die()
    {
        base.Die();
        _collider2D.enabled = false;
        _animator.enabled = false;
        // Slides the body 20 units straight down from where it died, after its collider and
        // animator are off.
        StartCoroutine(MMMovement.MoveFromTo(gameObject, transform.position, transform.position + Vector3.down * 20, 2f, 0.1f));
    }

    public override void Reset()
    {

        _collider2D.enabled = true;
        _animator.enabled = true;
        // SetActive(true) runs OnEnable only if the object was inactive, so a thrown banana is
        // refilled here too.
        gameObject.SetActive(true);
        if (banana == null)
        {
            Spawm();
        }
        transform.position = originPos;
    }
    public void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, ICharacterBehavior player)
    {
        Reset();
    }
}
