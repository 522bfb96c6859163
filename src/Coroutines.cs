/*
 * Logs a start time, then fades the sprite out while a 5-second wait runs, and logs again when the
 * wait ends. Start is itself a coroutine so that it can yield on WaitAndPrint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coroutines : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    IEnumerator WaitAndPrint()
    {
        yield return new WaitForSeconds(5);
        print("WaitAndPrint" + Time.time);
    }

    IEnumerator Start()
    {
        print("Starting" + Time.time);
        spriteRenderer = GetComponent<SpriteRenderer>();
        StartCoroutine("Fade");
        // Start waits on this one but not on Fade, so Done prints about 5 seconds in, long after
        // the roughly one-second fade has finished.
        yield return StartCoroutine("WaitAndPrint");
        print("Done" + Time.time);
    }

    IEnumerator Fade()
    {
        Color col = spriteRenderer.color;
        // Drops alpha by 0.1 every 0.1 seconds, about eleven steps starting from 1.
        for(float alpha = 1f; alpha >= 0; alpha -= 0.1f)
        {
            col.a = alpha;
            spriteRenderer.color = col;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
