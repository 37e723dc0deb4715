/*
 * Pushes player-tagged bodies along X with windForce while they stay in the trigger. With
 * alternator set, a coroutine raises windForce to maxWindForce, holds for windStallTime, lowers it
 * to minWindForce, holds again and repeats, turning the object about Y to follow the wind.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindArea : MonoBehaviour
{
    public float windForce;

    [SerializeField]
    private float maxWindForce = 5f;

    [SerializeField]
    private float minWindForce = -5f;

    [SerializeField]
    private float windChangeSpeed = 10f;

    [SerializeField]
    private float windStallTime = 5f;

    [SerializeField]
    private bool alternator;

    

    // Start is called before the first frame update
    void Start()
    {
        if(alternator)
            StartCoroutine(AlternateWind());
    }

    private IEnumerator AlternateWind()
    {
        while (true)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);

            while (windForce < maxWindForce)
            {
                windForce += windChangeSpeed * Time.deltaTime;
                // The Y angle maps windForce 0 to 90 and maxWindForce to 180. With limits of -5
                // and 5, a windForce of -5 gives 0.
                transform.eulerAngles = new Vector3(0, 90 * windForce / maxWindForce + 90, 0);

                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(windStallTime);

            transform.eulerAngles = new Vector3(0, 0, 0);

            // Decreases until windForce falls to minWindForce; Y rotation runs -90..0 as windForce
            // goes 0..minWindForce.
            while (windForce > minWindForce)
            {
                windForce -= windChangeSpeed * Time.deltaTime;
                transform.eulerAngles = new Vector3(0, 90 * windForce / minWindForce - 90, 0);

                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(windStallTime);
        }

        
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag == "player")
            collision.GetComponent<Rigidbody2D>().AddForce(new Vector2(windForce, 0f) * Time.deltaTime);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Debug.Log(collision.name + " left " + name);
    }
}
