/*
 * Shifts this object along x by a fraction of the camera's x movement each frame, also in edit
 * mode; with no camera assigned nothing moves.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Parallax : MonoBehaviour
{
    [SerializeField]
    private Camera _camera;
    private float oldPosX;

    [SerializeField]
    private float rate = 0.1f;

    void Start()
    {
        if (_camera)
        {
            oldPosX = _camera.transform.position.x;
        }
    }

    void Update()
    {
        if (_camera)
        {
            UpdatePosition();
            oldPosX = _camera.transform.position.x;
        }
    }

    void UpdatePosition()
    {
        float newPosX = _camera.transform.position.x;
        float sub = newPosX - oldPosX;
        // With rate 0.1, a 2-unit camera move shifts this layer 0.2 units the same way.
        sub *= rate;
        Vector3 pos = transform.position;
        pos.x += sub;
        transform.position = pos;
    }
}
