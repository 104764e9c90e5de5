/*
 * On every physics step, keeps this object's Rigidbody2D within radius of the pupil by pulling it
 * back along the line between them.
 */
using UnityEngine;

public class RollyEyes : MonoBehaviour
{
    public Transform pupil;
    public float radius = 1.0f;

    private void FixedUpdate()
    {
       Vector3 v3Desired = transform.position - pupil.position;
       v3Desired = Vector3.ClampMagnitude(v3Desired, radius);
       transform.GetComponent<Rigidbody2D>().position = pupil.position + v3Desired;
    }
}
