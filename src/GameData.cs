using UnityEngine;

public class GameData : MonoBehaviour
{
    /// <summary>
    /// Read once, on first access. A missing key counts as 1.
    /// </summary>
    public static int tutorialCompleted = PlayerPrefs.GetInt("TutorialCompleted", 1);
}
