/*
 * Shifts its world x by the given amount times rate; with rate 0.1, Move(5) adds 0.5.
 */
using UnityEngine;

public class ParallaxChild : MonoBehaviour {

    [SerializeField]
    private float rate = 0.1f;

    public void Move(float sub)
    {
        sub *= rate;
        Vector3 pos = transform.position;
        pos.x += sub;
        transform.position = pos;
    }
}
