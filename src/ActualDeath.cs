/*
 * When F12 is pressed, the camera stops following the player and is sent to a fixed point. Every
 * object whose Rigidbody2D is not already dynamic becomes a very light dynamic body on layer 0, so
 * physics takes it over.
 */
using UnityEngine;

public class ActualDeath : MonoBehaviour
{
    private GameObject[] litteralyEverything;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F12))
        {
            litteralyEverything = FindObjectsOfType<GameObject>();
            FindObjectOfType<FollowPlayer>().SetFollow(false);
            FindObjectOfType<FollowPlayer>().SetTarget(new Vector3(-20, 20, -70), 10);

            foreach(GameObject l in litteralyEverything)
            {
                Rigidbody2D r = l.GetComponent<Rigidbody2D>();
                

                // Objects with no Rigidbody2D fail the null test and are skipped. Bodies that are
                // already dynamic keep their mass and layer.
                if(r && r.bodyType != RigidbodyType2D.Dynamic)
                {
                    r.bodyType = RigidbodyType2D.Dynamic;
                    r.mass = 0.01f;
                    r.gameObject.layer = 0;
                } 

                
            }
        }
    }
}
