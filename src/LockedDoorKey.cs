using System.Collections;
using UnityEngine;

/// <summary>
/// Unlocks the door while something occupies the trigger and relocks it 2 seconds after each exit.
/// </summary>
public class LockedDoorKey : MonoBehaviour
{
    [SerializeField]
    LockerDoor door;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        door.setLock(false);
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        // Each exit starts its own relock; one started earlier can relock the door while the
        // trigger is occupied again.
        StartCoroutine(Lock());
    }

    IEnumerator Lock()
    {
        yield return new WaitForSeconds(2f);
        door.setLock(true);
    }
}
