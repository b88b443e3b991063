/*
 * Spins its object around Vector3.back at speed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    public float speed = 200.0f;
   

    private void Update()
    {
        transform.RotateAround(transform.position, Vector3.back, speed * Time.deltaTime);
    }
}
