/*
 * Launches the bullet at a given velocity and destroys it on the first frame that Common.OutScreen
 * holds for its position.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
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
}
