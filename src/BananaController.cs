using UnityEngine;

/// <summary>
/// A thrown banana: flies with its throw force and falls, then is gone after LifeTime seconds.
/// </summary>
public class BananaController : MonoBehaviour
{
    public float Gravity = 20f;
    public float LifeTime = 5f;
    private Vector2 _velocity;
    private bool _thrown;

    public void Init(Vector2 force)
    {
        _velocity = force;
        _thrown = true;
        Destroy(gameObject, LifeTime);
    }

    void Update()
    {
        if (!_thrown)
            return;
        _velocity.y -= Gravity * Time.deltaTime;
        transform.position += (Vector3)(_velocity * Time.deltaTime);
    }
}
