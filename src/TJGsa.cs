using System;
using System.Collections.Generic;
using VELMENEX.DevKit;
using UnityEngine;

/// <summary>
/// 统计系统。
/// </summary>
public static class TJGsa {

    /// <summary>
    /// 自定义事件。
    /// </summary>
    /// <param name="param">事件参数。</param>
    public static void Event(Param param){
        // Every registered provider receives the event. An exception from one is logged, and the
        // remaining providers are still called.
        var gsas = TJDK.GetComponentsWithInit<Api>();
        foreach (var gsa in gsas) {
            try {
                gsa.Event(param);
            } catch (Exception ex) {
                Debug.LogException(ex);
            }
        }
    }

    /// <summary>
    /// 自定义事件开始计时。
    /// </summary>
    /// <param name="param">计时参数。</param>
    public static void EventBegin(Param param){
        // The same fan-out applies: each provider is called in turn and one failure does not stop
        // the rest.
        var gsas = TJDK.GetComponentsWithInit<Api>();
        foreach (var gsa in gsas) {
            try {
                gsa.EventBegin(param);
            } catch (Exception ex) {
                Debug.LogException(ex);
            }
        }
    }

    /// <summary>
    /// 自定义事件结束计时。
    /// </summary>
    /// <param name="param">计时参数。</param>
    public static void EventEnd(Param param){
        // The end event is broadcast the same way as the begin event, so every provider sees both.
        var gsas = TJDK.GetComponentsWithInit<Api>();
        foreach (var gsa in gsas) {
            try {
                gsa.EventEnd(param);
            } catch (Exception ex) {
                Debug.LogException(ex);
            }
        }
    }

    /// <summary>
    /// 游戏关卡/章节开始。
    /// </summary>
    /// <param name="param">参数类。</param>
    public static void LevelStart(Param param){
        // This is a level broadcast to all providers, with per-provider exception logging.
        var gsas = TJDK.GetComponentsWithInit<Api>();
        foreach (var gsa in gsas) {
            try {
                gsa.LevelStart(param);
            } catch (Exception ex) {
                Debug.LogException(ex);
            }
        }
    }

    /// <summary>
    /// 游戏关卡/章节过关。
    /// </summary>
    /// <param name="param">参数类。</param>
    public static void LevelFinish(Param param){
        // This is a finish broadcast to all providers, with per-provider exception logging.
        var gsas = TJDK.GetComponentsWithInit<Api>();
        foreach (var gsa in gsas) {
            try {
                gsa.LevelFinish(param);
            } catch (Exception ex) {
                Debug.LogException(ex);
            }
        }
    }

    /// <summary>
    /// 游戏关卡/章节失败。
    /// </summary>
    /// <param name="param">参数类。</param>
    public static void LevelFail(Param param){
        // This is a fail broadcast to all providers, with per-provider exception logging.
        var gsas = TJDK.GetComponentsWithInit<Api>();
        foreach (var gsa in gsas) {
            try {
                gsa.LevelFail(param);
            } catch (Exception ex) {
                Debug.LogException(ex);
            }
        }
    }

    /// <summary>
    /// 统计参数。
    /// </summary>
    public class Param{
        /// <summary>
        /// 事件ID。
        /// </summary>
        public string id;

        /// <summary>
        /// 附加属性键值对集合。
        /// </summary>
        public Dictionary<string,string> dic = new Dictionary<string, string>();
    }

    /// <summary>
    /// 统计接口实现类的模板接口。
    /// </summary>
    public class Api : VELMENEX.DevKit.KBI<Api>{
        /// <summary>
        /// 自定义事件。
        /// </summary>
        /// <param name="param">事件参数。</param>
        public virtual void Event(Param param){
        }

        /// <summary>
        /// 自定义事件开始计时。
        /// </summary>
        /// <param name="param">计时参数。</param>
        public virtual void EventBegin(Param param){
        }

        /// <summary>
        /// 自定义事件结束计时。
        /// </summary>
        /// <param name="param">计时参数。</param>
        public virtual void EventEnd(Param param){
        }

        /// <summary>
        /// 游戏关卡/章节开始。
        /// </summary>
        /// <param name="param">参数类。</param>
        public virtual void LevelStart(Param param){
        }
        /// <summary>
        /// 游戏关卡/章节过关。
        /// </summary>
        /// <param name="param">参数类。</param>
        public virtual void LevelFinish(Param param){
        }
        /// <summary>
        /// 游戏关卡/章节失败。
        /// </summary>
        /// <param name="param">参数类。</param>
        public virtual void LevelFail(Param param){
        }
    }
}
