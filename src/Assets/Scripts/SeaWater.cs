/*
 * Sets the Animator's state parameter once at Start from the serialized _state.
 */
using UnityEngine;

public class SeaWater : MonoBehaviour {
    [SerializeField]
    public int _state = 0;

    void Start() {
        Animator animator = GetComponent<Animator>();

        animator.SetInteger("state", _state);

    }
}
