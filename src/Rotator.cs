/*
 * Turns the object about Z. When rotateDegrees is zero it spins without pause at rotateSpeed
 * degrees per second; otherwise it steps rotateDegrees at a time, with a waitTime pause before
 * each step, and flipped reverses the direction. Each step picks a target in Unity's 0 to 360
 * range and rotates frame by frame until Euler Z passes it. It then snaps to the target, stores
 * the angle in lastStart and restarts the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Rotator : MonoBehaviour
{
    [SerializeField]
    private float rotateDegrees;

    [SerializeField]
    private float waitTime;

    [SerializeField]
    private float rotateSpeed;

    [SerializeField]
    private bool flipped;

    public Vector3 rotationTarget;

    public float lastStart;

    void Start()
    {
        // The first step starts from the angle the object was placed at.
        lastStart = transform.eulerAngles.z;
        if (rotateDegrees == 0)
            StartCoroutine(RotateZero());
        else
            StartCoroutine(Rotate());
    }

    IEnumerator RotateZero()
    {
        // A flipped spin never leaves this loop, so the loop below runs only when flipped is
        // false.
        if (flipped)
        {
            while (true)
            {
                transform.Rotate(new Vector3(0f, 0f, -rotateSpeed * Time.deltaTime));
                yield return new WaitForEndOfFrame();
            }
        }

        while (true)
        {
            transform.Rotate(new Vector3(0f, 0f, rotateSpeed * Time.deltaTime));
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator Rotate()
    {
        if (flipped)
        {
            // Wraps the target into 0 to 360. For example, 90 - 90 gives 0, and 0 - 90 gives -90,
            // which becomes 270.
            rotationTarget = new Vector3(0f, 0f, transform.eulerAngles.z - rotateDegrees);
            if (rotationTarget.z == 360)
                rotationTarget = Vector3.zero;
            if(rotationTarget.z < 0f)
                rotationTarget = new Vector3(0f, 0f, rotationTarget.z + 360);

            

            yield return new WaitForSeconds(waitTime);

            if (rotationTarget.z == 0)
            {
                // A target of 0 is reached by crossing down past 0. At that point Euler Z jumps to
                // about 359, which is above lastStart (for example 90), and the loop ends.
                while (transform.eulerAngles.z <= lastStart)
                {
                    transform.Rotate(new Vector3(0f, 0f, -rotateSpeed * Time.deltaTime));
                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                // From exactly 0, one early step moves Z to just under 360, so the greater-than
                // test against a target such as 270 holds.
                if (transform.eulerAngles.z == 0)
                    transform.Rotate(new Vector3(0f, 0f, -rotateSpeed * Time.deltaTime));
                while (transform.eulerAngles.z > rotationTarget.z)
                {
                    transform.Rotate(new Vector3(0f, 0f, -rotateSpeed * Time.deltaTime));
                    yield return new WaitForEndOfFrame();
                }
            }
        }
        else
        {
            rotationTarget = new Vector3(0f, 0f, transform.eulerAngles.z + rotateDegrees);
            if (rotationTarget.z == 360)
                rotationTarget = Vector3.zero;
            if (rotationTarget.z > 360f)
                rotationTarget = new Vector3(0f, 0f, rotationTarget.z - 360);

            

            yield return new WaitForSeconds(waitTime);
            
            if(rotationTarget.z == 0)
            {
                // A target of 0 is reached by crossing 360. For example, from lastStart 270 with a
                // 90 degree step, Z climbs until it wraps to near 0, which is below 270.
                while(transform.eulerAngles.z >= lastStart)
                {
                    transform.Rotate(new Vector3(0f, 0f, rotateSpeed * Time.deltaTime));
                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                while (transform.eulerAngles.z < rotationTarget.z)
                {
                    transform.Rotate(new Vector3(0f, 0f, rotateSpeed * Time.deltaTime));
                    yield return new WaitForEndOfFrame();
                }
            }
            
        }

        // Snapping removes the last frame's overshoot, so the next step starts from an exact
        // angle.
        transform.eulerAngles = rotationTarget;

        lastStart = transform.eulerAngles.z;

        StartCoroutine(Rotate());
    }
}
