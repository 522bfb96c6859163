using UnityEngine;

public class Camera : MonoBehaviour
{
    public Transform player;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Hard follow with no smoothing; z stays at -10 whatever the player's depth.
        transform.position = new Vector3(player.position.x, player.position.y, -10);
    }
}
