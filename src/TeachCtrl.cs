using UnityEngine;

/// <summary>
/// Tutorial screen; confirming starts the game.
/// </summary>
public class TeachCtrl : SceneCtrl
{
    public void Sure()
    {
        GameManager.instance.ChangeTo(GameManager.SceneName.Game);
    }
}
