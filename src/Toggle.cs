using UnityEngine;

public class Toggle : MonoBehaviour
{
    Toggle oneSwitch;
    // Start is called before the first frame update
    void Start()
    {
        oneSwitch = GetComponent<Toggle>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Logs the new on/off state each time it is called.
    /// </summary>
    public void OnToggleChanged(bool isTogged)
    {
        print(isTogged);
    }
}
