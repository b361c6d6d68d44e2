/*
 * Fires a new skull projectile at the player from DoSkill when the player is within FireDistance
 * and on the side matching the x scale's sign.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

public class ShootFire : MonoBehaviour, ISpecialSkill
{
	public SimpleProjectile skullProjectile;
    private BaseMonster _baseMonster;
	public float FireDistance = 10f;
    private void Awake()
    {
		_baseMonster = GetComponent<BaseMonster>();
    }
    public void DoSkill()
    {
		Vector3 direction = GameManager.Instance.Player.transform.position - transform.position;
		if (direction.magnitude < FireDistance )
        {
			// With the monster at x 5 and the player at x 2 the sign is 1, so it fires only while
			// its x scale is positive.
			if(Mathf.Sign(transform.position.x - GameManager.Instance.Player.transform.position.x) == Mathf.Sign(transform.localScale.x))
            {
				var proj = Instantiate(skullProjectile);
				proj.transform.position = transform.position;
				proj.transform.localScale = Vector3.one;
				proj.Initialize(this.gameObject, direction.normalized, Vector3.zero);
				if(GetComponent<Animator>()!=null )
                {
					GetComponent<Animator>().SetTrigger("Attack");
				}
			}
		}
	}
}
