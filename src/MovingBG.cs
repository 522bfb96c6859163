/*
 * Parallax scroller: the tile follows camera x scaled by parallaxEffect. Its base shifts by one
 * sprite width whenever the camera's remaining share passes a width beyond it.
 */
using UnityEngine;

public class MovingBG : MonoBehaviour
{
    public GameObject cam;
    public float parallaxEffect;

    private float length;
    private float startPos;

    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.position.x;
        length = GetComponent<SpriteRenderer>().bounds.size.x;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        float temp = (cam.transform.position.x * (1 - parallaxEffect));
        float dist = (cam.transform.position.x * parallaxEffect);

        transform.position = new Vector3(startPos + dist, transform.position.y, transform.position.z);

        // Example: parallaxEffect 0.5, length 20 and startPos 0; camera x 42 gives temp 21, so
        // startPos becomes 20.
        if(temp > startPos + length)
        {
            startPos += length;
        }
        else if(temp < startPos - length)
        {
            startPos -= length;
        }
    }
}
