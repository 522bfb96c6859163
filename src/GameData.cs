using UnityEngine;

public class GameData : MonoBehaviour
{
    /// <summary>
    /// Read on each access, so a finished tutorial counts at once. A missing key counts as 0.
    /// </summary>
    public static int tutorialCompleted => PlayerPrefs.GetInt("TutorialCompleted", 0);
}
