/*
 * Static helpers that wrap a string id in a TJGsa.Param and forward it to the matching TJGsa call.
 * StartLevel and FinishLevel also send the same string as a parameterless event through TJSDKBase;
 * Event, FailLevel and the timing pair do not.
 */
using UnityEngine;


public class TJGA : MonoBehaviour {
    public static void Event(string _s)
    {
        TJGsa.Event(new TJGsa.Param() {
            id = _s
        });
    }

    public static void FailLevel(string _s)
    {
        TJGsa.LevelFail(new TJGsa.Param()
        {
            id = _s
        });
    }

    public static void FinishLevel(string _s)
    {
        TJSDKBase.Instance.AnalyzeEvent(_s, null);

        TJGsa.LevelFinish(new TJGsa.Param()
        {
            id = _s
        });
    }

    public static void StartLevel(string _s)
    {
        TJSDKBase.Instance.AnalyzeEvent(_s, null);
        TJGsa.LevelStart(new TJGsa.Param()
        {
            id = _s
        });
    }



    /// <summary>
    /// 统计时长开始
    /// </summary>
    public static void EventBegin(string _s)
    {
        // Only the id is sent, and nothing here tracks open timings.
        TJGsa.EventBegin(new TJGsa.Param()
        {
            id = _s
        });
    }

    /// <summary>
    /// 统计时长
    /// </summary>
    public static void EventEnd(string _s)
    {
        TJGsa.EventEnd(new TJGsa.Param()
        {
            id = _s
        });
    }

}
