/*
 * Explodes through GamePlayControl.AddExplosive and destroys itself when it collides with anything
 * tagged Ground.
 */
using UnityEngine;

public class Boss_1_Bullet : EnemyBullet
{
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Ground")
        {
            GamePlayControl.AddExplosive(transform.position);
            Destroy(gameObject);
        }
    }
}
