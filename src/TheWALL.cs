using UnityEngine;

public class TheWALL : MonoBehaviour
{
    public float speed = 1f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // -Vector2.left points right. Translate defaults to local space.
        transform.Translate(-Vector2.left * Time.deltaTime * speed);
    }
}
