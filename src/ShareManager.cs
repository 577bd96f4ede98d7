using UnityEngine;

/// <summary>
/// Keeps a screenshot of the game over for sharing.
/// </summary>
public class ShareManager : MonoBehaviour
{
    public static ShareManager instance;

    public Texture2D screenShot;

    void Awake()
    {
        instance = this;
        GameManager.GameOver += Capture;
    }

    void OnDestroy()
    {
        GameManager.GameOver -= Capture;
    }

    void Capture()
    {
        screenShot = ScreenCapture.CaptureScreenshotAsTexture();
    }
}
