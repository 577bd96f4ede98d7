/*
 * Base for modules: DoInit runs OnInit at most once per component and sets the static instance,
 * which is shared by every component of that T.
 */
using UnityEngine;

namespace VELMENEX.DevKit
{
    /// <summary>
    /// 模块基类。DoInit只执行一次OnInit，并设置instance。
    /// </summary>
    public class KBI<T> : MonoBehaviour where T : KBI<T>
    {
        public static T instance;

        bool inited;

        public virtual void OnInit()
        {
        }

        public void DoInit()
        {
            if (inited)
            {
                return;
            }
            inited = true;
            instance = (T)this;
            OnInit();
        }
    }
}
