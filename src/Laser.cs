using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Laser : MonoBehaviour
{
    public float speed = 5f;
    private bool isCycling;

    /// <summary>
    /// Waits speed seconds, turns on the parent's third child, then turns it off again 7 s later.
    /// </summary>
    private IEnumerator EveryXSeconds()
    {
        yield return new WaitForSeconds(speed);
        StartCoroutine("ShootLaser");
        yield return new WaitForSeconds(7f);
        transform.parent.GetChild(2).gameObject.SetActive(false);
        isCycling = false;
        StopCoroutine("EveryXSeconds");
    }

    private IEnumerator ShootLaser()
    {
        transform.parent.GetChild(2).gameObject.SetActive(true);
        yield return null;
        StopCoroutine("ShootLaser");
    }

    // Start is called before the first frame update
    void Start()
    {
        // Sibling order matters: the object toggled here must stay the parent's third child.
        transform.parent.GetChild(2).gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // One cycle at a time: the next starts once EveryXSeconds has turned the beam off.
        if (!isCycling)
        {
            isCycling = true;
            StartCoroutine("EveryXSeconds");
        }
    }
}
