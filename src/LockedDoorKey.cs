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
        // A relock pending from an earlier exit is cancelled while the trigger is occupied again.
        StopAllCoroutines();
        door.setLock(false);
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        StartCoroutine(Lock());
    }

    IEnumerator Lock()
    {
        yield return new WaitForSeconds(2f);
        door.setLock(true);
    }
}
