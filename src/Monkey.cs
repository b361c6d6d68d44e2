/*
 * Keeps the monkey turned by the sign of its x offset from the player, and sets the child
 * animator's Attack flag while a Player-layer collider is inside its trigger.
 */
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

public class Monkey : MonoBehaviour
{
    public Animator childAnimator;
    public MonkeyController monkeyController;
    // Start is called before the first frame update
    void Start()
    {

    }

    void Update()
    {
        // Sign returns 1 for a zero offset, so a monkey level with the player is turned as if it
        // stood to the player's right.
        Flip(Mathf.Sign(transform.position.x - GameManager.Instance.Player.transform.position.x));
    }
    public void Flip(float sign)
    {
        Vector3 localScale = transform.localScale;
        if (Mathf.Sign(localScale.x) != sign )
        {
            localScale.x *= -1;
            transform.localScale = localScale;
        }
    }
    private void OnTriggerEnter2D(Collider2D other )
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("Player") )
        {
            childAnimator.SetBool("Attack",true);
        }

    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player") )
        {
            childAnimator.SetBool("Attack", false);

        }
    }
}
