/*
 * A dropped power-up that jumps up and slightly right on start, comes to rest on ground once it
 * stops rising, and gives its bullet type to the hero on player contact.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{

    [SerializeField]
    private BoxCollider2D _boxMove;
    private BulletType _type;

    private Rigidbody2D _rigid2D;
    // Use this for initialization
    void Start()
    {
        Animator animator = GetComponent<Animator>();

        // Type must be set before Start runs, as the spawner does right after instantiating, or
        // the animation shows N.
        animator.SetInteger("state", (int)_type);

        _rigid2D = GetComponent<Rigidbody2D>();
        _rigid2D.velocity = new Vector2(0.5f, 4f);
    }

    public void StartFly(Vector3 position)
    {
        transform.position = position;
    }

    public BulletType Type
    {
        set
        {
            _type = value;
        }
        get
        {
            return _type;
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Ground")
        {
            // On landing with vertical speed below 0.1, physics stops moving the body and _boxMove
            // is switched off.
            if (_rigid2D.velocity.y < 0.1f)
            {
                _rigid2D.bodyType = RigidbodyType2D.Kinematic;
                _boxMove.enabled = false;
                _rigid2D.velocity = new Vector2(0, 0);
            }
        }
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Player")
        {
            Hero.Instance.BulletType = _type;
            Destroy(gameObject);
        }
    }
}
