/*
 * Tutorial screen whose Sure button starts a game with bo_match false.
 */
using UnityEngine;

public class TeachCtrl : SceneCtrl
{
    public void Sure()
    {
        GameCtrl.bo_match = false;
        GameManager.instance.ChangeTo(GameManager.SceneName.Game);
    }
}
