/*
 * Controls promo images for TJMain ad data and a WXMiniController promo. Awake hides the icon and
 * insert images and wires the buttons. OnEnable starts coroutines that wait briefly, then show the
 * icon and the promo image once data is ready and TJCfg.adOpen is true. StartShow runs the insert
 * check, which GameManager.tjmini gates.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using BelviNia.TJAndroid.TJMiniAd;
using BelviNia.TJIOS;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class TjminiCon : MonoBehaviour
{
    public Image tjminiIcon;
    public static TjminiCon instance;
    public Image insterImage;
    public Button insterBtn;
    public Button insterClose;

    public Button tjminiButton;
    public Button closeIcon;

    public Image weixinImage;
    public Button weixinButton;
    void Awake()
    {
        tjminiIcon.gameObject.SetActive(false);
        insterImage.gameObject.SetActive(false);
        // The static instance points at whichever TjminiCon ran Awake last.
        instance = this;

        tjminiButton.onClick.AddListener(delegate
        {
            TJMain.Instance.OpenIconUrl(null);
        });

        closeIcon.onClick.AddListener(delegate
        {
            tjminiIcon.gameObject.SetActive(false);
        });

        insterBtn.onClick.AddListener(delegate
        {
            TJMain.Instance.OpenInsertUrl(null);
        });
        insterClose.onClick.AddListener(delegate
        {
            insterImage.gameObject.SetActive(false);
            TJMain.Instance.FreshAdData(ADTYPE.insert);
        });

        weixinButton.onClick.AddListener(delegate
        {
            MonoSingleton<WXMiniController>.Instance.ClickPromo();
        });
    }

    private void OnDisable()
    {
        if (!GameManager.IsNoAD())
        {                
            if (TJMain.Instance.GetAdOpenState(ADTYPE.icon) && TJCfg.adOpen)
            {
                TJMain.Instance.FreshAdData(ADTYPE.icon);
            }
        }
    }

    private void OnEnable()
    {
        // These are started by name so StopCon can stop them with the string overload; a coroutine
        // started from an IEnumerator can't be stopped by name.
        StartCoroutine("CheckStateIcon");
        StartCoroutine("ShowWeiXin");
    }

    public void StartShow()
    {
        StartCoroutine("CheckState");
    }

    public void StopCon()
    {
        // ShowWeiXin and its animation loop are not stopped here.
        StopCoroutine("CheckState");
        StopCoroutine("CheckStateIcon");
    }

    public IEnumerator ShowWeiXin()
    {
        // A realtime wait ignores Time.timeScale, so the promo still appears while the game is
        // paused.
        yield return new WaitForSecondsRealtime(1);

        //获取推广数据
        WXMiniPromo promoData = MonoSingleton<WXMiniController>.Instance.GetPromoData();

        //show
        if (promoData != null && promoData.texture2D != null && TJCfg.adOpen)
        {
            weixinImage.gameObject.SetActive(true);
            weixinImage.sprite = Sprite.Create(promoData.texture2D, new Rect(0, 0, promoData.texture2D.width, promoData.texture2D.height), new Vector2(0.5f, 0.5f));

            MonoSingleton<WXMiniController>.Instance.ReportExposeEvent();
            StartCoroutine(AnimationWeixin());
        }
    }

    IEnumerator AnimationWeixin()
    {
        weixinImage.transform.DOPunchRotation(new Vector3(0, 25, 25), 1f, 10, 1).SetEase(Ease.Linear).SetUpdate(UpdateType.Normal, true);
        yield return new WaitForSecondsRealtime(2.5f);
        // Each pass starts a fresh coroutine after a 2.5-second realtime gap, so the 1-second
        // punch repeats until this object's coroutines stop.
        StartCoroutine(AnimationWeixin());
    }

    IEnumerator CheckState()
    {
        if (TJMain.Instance.GetAdOpenState(ADTYPE.insert))
        {
            if (!TJMain.Instance.isInsertReady())
            {
                // The wait happens at most once and uses scaled time; after it, readiness is
                // checked again with no further retry.
                yield return new WaitForSeconds(3f);
            }
        }




        // A tjmini value of 0 means nothing has been shown yet, and either branch sets it to 1
        // when it shows something. If the insert is enabled but still not ready, the flag stays 0
        // and a later StartShow can try again. If the insert is disabled, ShowNormal runs instead.
        if (GameManager.tjmini == 0)
        {
            if (TJMain.Instance.GetAdOpenState(ADTYPE.insert))
            {
                if (TJMain.Instance.isInsertReady() && TJCfg.adOpen)
                {
                    TJGA.Event("Ad_Push");
                    GameManager.tjmini = 1;
                    insterImage.gameObject.SetActive(true);
                    insterImage.sprite = TJMain.Instance.GetIconData().insertSprite_portrait;

                    TJMain.Instance.ShowInsertEvent();
                }
            }
            else
            {
                TJAds.ShowNormal(new TJAds.Param());
                GameManager.tjmini = 1;
            }
        }
    }

    public IEnumerator CheckStateIcon()
    {
        if (!TJMain.Instance.isIconReady())
        {
            yield return new WaitForSeconds(1f);
        }

        if (TJMain.Instance.isIconReady() && TJCfg.adOpen)
        {
            TJGA.Event("Ad_Push");
            tjminiIcon.gameObject.SetActive(true);
            tjminiIcon.sprite = TJMain.Instance.GetIconData().iconSprite;

            TJMain.Instance.ShowIconEvent();
        }
    }
}
