using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovePosition : MonoBehaviour
{
    public float speed = 1f;

    private Rigidbody2D rb;

    IEnumerator Move()
    {
        yield return null;
    }

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Moves diagonally at speed times √2 units per second, about 1.41 at speed 1.
        rb.MovePosition(rb.position + new Vector2(1f, 1f) * speed * Time.fixedDeltaTime);

        // Unity's Vector2 == allows a tiny tolerance. The body stops only if it lands within that
        // of (5, 5).
        if (rb.position == new Vector2(5f, 5f))
        {
            speed = 0;
        }
    }
}
