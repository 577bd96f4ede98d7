using UnityEngine;

/// <summary>
/// Keeps the state of the rating flow.
/// </summary>
public class GameAddSet : MonoBehaviour
{
    public static GameAddSet instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Marks the rating flow as started, so it runs once.
    /// </summary>
    public void WaitRateStart()
    {
        PlayerPrefs.SetInt("RateState", 1);
    }
}
