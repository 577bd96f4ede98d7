// Stands in for an analytics provider module (a TJGsa.Api on TJDK.GO): logs every call.
using UnityEngine;

public class GsaProvider : TJGsa.Api
{
    static void Log(string call, TJGsa.Param param)
    {
        Debug.Log("GsaProvider." + call + " " + param.id);
    }

    public override void Event(TJGsa.Param param)
    {
        Log("Event", param);
    }

    public override void EventBegin(TJGsa.Param param)
    {
        Log("EventBegin", param);
    }

    public override void EventEnd(TJGsa.Param param)
    {
        Log("EventEnd", param);
    }

    public override void LevelStart(TJGsa.Param param)
    {
        Log("LevelStart", param);
    }

    public override void LevelFinish(TJGsa.Param param)
    {
        Log("LevelFinish", param);
    }

    public override void LevelFail(TJGsa.Param param)
    {
        Log("LevelFail", param);
    }
}
