using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves two IK solver targets so each foot lands on ground found by a downward raycast, one foot
/// at a time.
/// </summary>
public class ProceduralWalker : MonoBehaviour
{
    [SerializeField]
    private GameObject head;
    [SerializeField]
    private GameObject[] ArmLookerRight;
    [SerializeField]
    private GameObject[] ArmLookerLeft;
    [SerializeField]
    private GameObject[] SolverTarget;
    [SerializeField]
    private Vector2[] ArmTarget;
    [SerializeField]
    private float[] armDistance;

    [SerializeField]
    private float breakDistance = 1;
    bool movingArm;

    [SerializeField]
    private float castDistance = 5;
    [SerializeField]
    private float armSpeed = 1;

    [SerializeField]
    private bool movingRight;
    private float lastXPos;
    private float deltaXPos;

    void Start()
    {
        // Unparented so the feet stay planted in world space instead of sliding with the body.
        SolverTarget[0].transform.parent = null;
        SolverTarget[1].transform.parent = null;

        // Initial push along the local right axis; Update infers facing from the resulting x
        // motion.
        GetComponent<Rigidbody2D>().velocity = transform.right * 2;
    }


    // Update is called once per frame
    void Update()
    {
        // Keeps the head 0.75 above the average height of the two feet, so it bobs as they step.
        head.transform.position = new Vector2(head.transform.position.x, (SolverTarget[0].transform.position.y + SolverTarget[1].transform.position.y) / 2 + 0.75f);

        //Which direction are we looking?
        deltaXPos = transform.position.x - lastXPos;

        // Zero movement leaves movingRight unchanged, so the facing holds while standing still.
        if (deltaXPos > 0)
        {
            movingRight = true;
        }
        else if (deltaXPos < 0)
        {
            movingRight = false;
        }

        lastXPos = transform.position.x;

        //Which side of his body are each foot?
        Vector3 FooteLocation = SolverTarget[1].transform.position - SolverTarget[0].transform.position;
        FooteLocation = SolverTarget[1].transform.InverseTransformDirection(FooteLocation);
        float angle = Mathf.Atan2(FooteLocation.y, FooteLocation.x) * Mathf.Rad2Deg;
        Debug.Log(angle);

        //For each leg, find whether the raycast is hitting a new point and if it makes sense to move to it. Thereafter if its 
        //too far away from the current one, make it run to the new position using a coroutine
        for (int i = 0; i < 2; i++)
        {
            // If the raycast misses, ArmTarget[i] keeps its previous value and the foot aims at
            // the last ground point.
            RaycastHit2D hit = new RaycastHit2D();

            if (movingRight)
            {
                hit = CheckRaycast(i, ArmLookerRight[i]);

                if (hit)
                {
                    ArmTarget[i] = hit.collider.ClosestPoint(ArmLookerRight[i].transform.position);
                }
            }
            else
            {
                hit = CheckRaycast(i, ArmLookerLeft[i]);

                if (hit)
                {
                    ArmTarget[i] = hit.collider.ClosestPoint(ArmLookerLeft[i].transform.position);
                }
            }
            if (!hit)
            {
                Debug.Log("No hit");
            }


            armDistance[i] = Mathf.Abs(Vector2.Distance(ArmTarget[i], SolverTarget[i].transform.position));

            // movingArm is shared by both feet, so only one foot steps at a time.
            if (armDistance[i] > breakDistance && !movingArm)
            {
                Debug.Log("Arm " + i + " is too far with a distance of " + armDistance[i]);
                // Parenting to the hit collider lets the foot ride a moving platform; after a missed
                // raycast the foot keeps its parent.
                if (hit)
                {
                    SolverTarget[i].transform.parent = hit.collider.transform;
                }
                StartCoroutine(MoveArm(i));
            }

        }

    }

    IEnumerator MoveArm(int i)
    {
        movingArm = true;

        // Stops within 0.1 of the target; the target can change mid-step because Update keeps
        // rewriting ArmTarget.
        while (Vector2.Distance(ArmTarget[i], SolverTarget[i].transform.position) > 0.1f)
        {
            SolverTarget[i].transform.position = Vector2.MoveTowards(SolverTarget[i].transform.position, ArmTarget[i], armSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        movingArm = false;
    }

    RaycastHit2D CheckRaycast(int arm, GameObject ArmLooker)
    {
        Debug.DrawRay(ArmLooker.transform.position, castDistance * Vector2.down, Color.cyan, Time.deltaTime);
        return Physics2D.Raycast(ArmLooker.transform.position, Vector2.down, castDistance);
    }
}
