/*
 * Turns the body 5 × speed degrees each physics step when continuous is set. Otherwise each step
 * starts a DelayedSpin that turns the body once after 5 seconds and, 3 seconds later, stops every
 * coroutine this component runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spin : MonoBehaviour
{
    public float speed = 1f;
    public bool continuous = true;

    private Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (continuous == true)
        {
            ContinuousSpin();
        }

        if (continuous == false)
        {
            StartCoroutine("DelayedSpin");
        }
    }

    private void ContinuousSpin()
    {
        rb.MoveRotation(rb.rotation + 5f * speed);
    }

    private IEnumerator DelayedSpin()
    {
        yield return new WaitForSeconds(5f);
        ContinuousSpin();
        yield return new WaitForSeconds(3f);
        StopAllCoroutines();
    }
}
