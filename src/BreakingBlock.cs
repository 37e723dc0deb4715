/*
 * A block that crumbles when an object tagged "player" collides with it, or when TriggerBreak is
 * called. It steps through crack sprites, then vanishes with its colliders off, and after
 * respawnTime returns and fades in. The breaking flag stays set from the first step until the
 * fade-in ends, so no second break can overlap. Start must run first so the renderer and colliders
 * are cached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BreakingBlock : MonoBehaviour
{
    private SpriteRenderer sr;
    [Header("Sprites")]
    [SerializeField]
    private Sprite[] phases = new Sprite[4];

    [Header("Parameters")]
    [SerializeField]
    private float breakSpeed = 1;
    [SerializeField]
    private float respawnTime = 3;
    Collider2D[] colliders;
    private bool breaking;


    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        colliders = GetComponents<Collider2D>();
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "player")
        {
            if (!breaking)
            {
                StartCoroutine(StartBreak());
            }

        }
    }

    public void TriggerBreak()
    {
        if (!breaking)
        {
            StartCoroutine(StartBreak());
        }
    }

    //Going through the phases, then putting back the original sprite while putting colliders back on
    IEnumerator StartBreak()
    {
        breaking = true;
        yield return new WaitForSeconds(breakSpeed);
        sr.sprite = phases[1];
        yield return new WaitForSeconds(breakSpeed);
        sr.sprite = phases[2];
        yield return new WaitForSeconds(breakSpeed);
        sr.sprite = phases[3];

        yield return new WaitForSeconds(breakSpeed);
        sr.enabled = false;
        foreach (Collider2D c in colliders)
        {
            c.enabled = false;
        }

        // The intact sprite is set back while the renderer is still disabled. Alpha is set to zero
        // so the block reappears invisible and fades in.
        sr.sprite = phases[0];
        sr.color = new Color(1, 1, 1, 0);
        yield return new WaitForSeconds(respawnTime);

        // Colliders come back before the fade starts, so the block is solid while still partly
        // transparent.
        sr.enabled = true;
        foreach (Collider2D c in colliders)
        {
            c.enabled = true;
        }

        // Alpha rises by deltaTime each frame, so the fade takes about one second whatever
        // breakSpeed is.
        while (sr.color.a < 1)
        {
            Color c = sr.color;
            c.a += 1 * Time.deltaTime;
            sr.color = c;
            yield return new WaitForEndOfFrame();
        }

        breaking = false;
    }
}
