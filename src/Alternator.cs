/*
 * Moves the object from startingPos to endingPos and back, pausing waitTime before each leg. Each
 * round trip ends by starting a fresh Alternate coroutine, so the cycle repeats for as long as the
 * object is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Alternator : MonoBehaviour
{
    [SerializeField]
    private Vector3 startingPos;
    [SerializeField]
    private Vector3 endingPos;
    [SerializeField]
    private float speed;
    [SerializeField]
    private float waitTime;

    private void Start()
    {
        transform.position = startingPos;
        StartCoroutine(Alternate());
    }

    IEnumerator Alternate()
    {
        yield return new WaitForSeconds(waitTime);

        // The loop exits only on exact equality. This works because MoveTowards returns the target
        // itself once the remaining distance is within one step.
        while (transform.position != endingPos)
        {
            transform.position = Vector3.MoveTowards(transform.position, endingPos, speed * Time.deltaTime);
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(waitTime);


        while (transform.position != startingPos)
        {
            transform.position = Vector3.MoveTowards(transform.position, startingPos, speed * Time.deltaTime);
            yield return new WaitForFixedUpdate();
        }

        // A new coroutine is started instead of looping in place. The current one then finishes,
        // so only one Alternate runs at a time.
        StartCoroutine(Alternate());

    }

    void Update()
    {

    }
}
