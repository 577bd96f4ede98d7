/*
 * Pause overlay: enabling it stops game time and swaps the banner for an ad, while Continue and
 * Home set Time.timeScale back to 1 before leaving.
 */
using UnityEngine;

public class PauseCtrl : SceneCtrl
{
    private void OnEnable()
    {
        Time.timeScale = 0f;

        TJAds.RemoveBanner(new TJAds.Param());
        if(TJCfg.adOpen && !GameManager.IsNoAD())
        {
            TJAds.ShowNormal(new TJAds.Param());
        }
    }

    private void OnDisable()
    {
    }

    public void Continue()
    {
        Time.timeScale = 1;
        GameManager.instance.CloseScene(GameManager.SceneName.Pause);
    }

    public void Home()
    {
        Time.timeScale = 1;
        TJAds.RemoveBanner(new TJAds.Param());
        GameManager.instance.adObj.SetActive(false);
        //判断重置闯关进度
        if (GameCtrl.bo_match && MatchCtrl.instance.CurrentLv > MatchCtrl.instance.CurrentSave)
        {
            // This is the same rollback a failed match applies: quitting a match whose level is
            // above CurrentSave returns it to the level before.
            MatchCtrl.instance.CurrentLv--;
        }
        GameManager.instance.ChangeTo(GameManager.SceneName.Home);
    }
}
