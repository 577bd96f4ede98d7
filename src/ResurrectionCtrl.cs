/*
 * Revive prompt. Yes plays a rewarded video and, only when the video reports success, closes this
 * screen and calls GameCtrl.instance.Resurrection. No skips straight to the Finish screen.
 */
using UnityEngine;

public class ResurrectionCtrl : SceneCtrl
{
    public static bool bo_Resurrection = false;

    private void OnEnable()
    {
        TJGA.Event("again_achieve");
    }

    public void Yes()
    {
        TJGA.Event("again_ads");
        // With ads removed, the button returns here and nothing else happens, including no revive.
        if (GameManager.IsNoAD())
        {
            return;
        }

        if (TJSDKBase.Instance.IsIncentReady())
        {
            //播放视频
            TJSDKBase.Instance.ShowIncent((success) =>
            {
                if (success)
                {
                    GameManager.instance.CloseScene(GameManager.SceneName.Resurrection);
                    GameCtrl.instance.Resurrection();
                }
                else
                {
                    // A video that ends without success, like one that is not ready, runs the
                    // ShowNoAd coroutine and leaves this screen open.
                    StartCoroutine(GameManager.instance.ShowNoAd());
                }
            });
        }
        else
        {
            StartCoroutine(GameManager.instance.ShowNoAd());
        }
    }

    public void No()
    {
        AudioManager.Play(14, false);
        GameManager.instance.CloseScene(GameManager.SceneName.Resurrection);
        GameManager.instance.OpenScene(GameManager.SceneName.Finish);
    }
}
