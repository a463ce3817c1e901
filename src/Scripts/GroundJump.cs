/*
 * Holds only a Transform reference for other scripts to read.
 */
using UnityEngine;

public class GroundJump : MonoBehaviour {
  public Transform position;
}
