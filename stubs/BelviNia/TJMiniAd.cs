// Stands in for the BelviNia cross-promotion SDK: TJMain icon/insert promo and the WeChat mini-game promo.
using System;
using BelviNia.TJIOS;
using UnityEngine;

namespace BelviNia.TJAndroid.TJMiniAd
{
    public enum ADTYPE
    {
        icon,
        insert
    }

    public class TJDataItem
    {
        public Sprite iconSprite;
        public Sprite insertSprite_portrait;
    }

    public class TJMain
    {
        public static readonly TJMain Instance = new TJMain();
        TJDataItem data;

        static Sprite BlankSprite()
        {
            Texture2D texture = new Texture2D(4, 4);
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        public void Init(string appKey, Action callback)
        {
            Debug.Log("TJMain.Init " + appKey);
            callback?.Invoke();
        }

        public bool GetAdOpenState(ADTYPE type)
        {
            return true;
        }

        public bool isIconReady()
        {
            return true;
        }

        public bool isInsertReady()
        {
            return true;
        }

        /// <summary>Promo data with blank placeholder sprites.</summary>
        public TJDataItem GetIconData()
        {
            if (data == null)
            {
                data = new TJDataItem { iconSprite = BlankSprite(), insertSprite_portrait = BlankSprite() };
            }
            return data;
        }

        public void ShowIconEvent()
        {
            Debug.Log("TJMain.ShowIconEvent");
        }

        public void ShowInsertEvent()
        {
            Debug.Log("TJMain.ShowInsertEvent");
        }

        public void OpenIconUrl(TJDataItem item)
        {
            Debug.Log("TJMain.OpenIconUrl");
        }

        public void OpenInsertUrl(TJDataItem item)
        {
            Debug.Log("TJMain.OpenInsertUrl");
        }

        public void FreshAdData(ADTYPE type)
        {
            Debug.Log("TJMain.FreshAdData " + type);
        }
    }

    public class WXMiniPromo
    {
        public Texture2D texture2D;
    }

    public class WXMiniController : MonoSingleton<WXMiniController>
    {
        /// <summary>Promo data with a blank texture.</summary>
        public WXMiniPromo GetPromoData()
        {
            return new WXMiniPromo { texture2D = new Texture2D(4, 4) };
        }

        public void ReportExposeEvent()
        {
            Debug.Log("WXMiniController.ReportExposeEvent");
        }

        public void ClickPromo()
        {
            Debug.Log("WXMiniController.ClickPromo");
        }
    }
}
