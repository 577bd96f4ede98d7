// Stands in for the BelviNia iOS layer: MonoSingleton<T>, native dialogs and the web view.
using UnityEngine;

namespace BelviNia.TJIOS
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        /// <summary>Created on first use: a new GameObject carrying T.</summary>
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }

    public class TJNativeiOS : MonoSingleton<TJNativeiOS>
    {
        public void ShowMessage(string message)
        {
            Debug.Log("TJNativeiOS.ShowMessage " + message);
        }

        public void NativeShare(string text, string url)
        {
            Debug.Log("TJNativeiOS.NativeShare " + text + " " + url);
        }

        public void FeedBack()
        {
            Debug.Log("TJNativeiOS.FeedBack");
        }

        public void MoreGame(string developer)
        {
            Debug.Log("TJNativeiOS.MoreGame " + developer);
        }
    }

    public class TJWebView : MonoSingleton<TJWebView>
    {
        public void OpenUrl(string url)
        {
            Debug.Log("TJWebView.OpenUrl " + url);
        }
    }
}
