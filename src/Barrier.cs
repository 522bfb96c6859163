/*
 * Shows the sprite while something touches this collider and sets the Animator's isTouching flag.
 * On exit the flag clears and BarrierDim hides the sprite 0.4375 seconds later, unless a new
 * contact stops that coroutine first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Barrier : MonoBehaviour
{
    private Animator anim;
    private SpriteRenderer sp;

    private IEnumerator BarrierDim()
    {
        yield return new WaitForSeconds(0.4375f);
        sp.enabled = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        sp = GetComponent<SpriteRenderer>();
        // Hidden until the first contact.
        sp.enabled = false;
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Both start and stop use the string name, which lets StopCoroutine find the pending dim.
        StopCoroutine("BarrierDim");
        sp.enabled = true;
        anim.SetBool("isTouching", true);
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        anim.SetBool("isTouching", false);
        StartCoroutine("BarrierDim");
    }
}
