/*
 * A player bullet: StartFly sets its velocity, it destroys itself on the first frame that
 * Common.OutScreen holds for its position, and Type reads its serialized kind, which is N unless
 * set.
 */
using UnityEngine;

public class HeroBullet : MonoBehaviour
{
    [SerializeField]
    BulletType _type = BulletType.N;

    public void StartFly(Vector2 speed)
    {
        GetComponent<Rigidbody2D>().velocity = speed;
    }

    void Update()
    {
        if (Common.OutScreen(transform.position))
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Enemy")
        {
            Enemy enemy = coll.GetComponent<Enemy>();
            // An Enemy-tagged collider with no Enemy component, or one that is dead or dying, lets
            // the bullet pass; only a live hit damages the enemy and spends the bullet.
            if (enemy && !enemy.IsDeath && enemy.State != EnemyState.Dying)
            {
                enemy.Damage();
                Remove(transform.position);
            }
        }
    }

    public void Remove(Vector3 position)
    {
        GamePlayControl.AddExplosive(position, 0.5f);
        Destroy(gameObject);
    }

    public BulletType Type
    {
        get
        {
            return _type;
        }
    }
}
