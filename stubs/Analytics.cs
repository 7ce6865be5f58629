// Stand-in for an analytics service (not available here): a TJGsa.Api that logs each call with its id.
using UnityEngine;

namespace Stubs
{
    public class Analytics : TJGsa.Api
    {
        public override void Event(TJGsa.Param param) { Debug.Log("Analytics Event " + param.id); }
        public override void EventBegin(TJGsa.Param param) { Debug.Log("Analytics EventBegin " + param.id); }
        public override void EventEnd(TJGsa.Param param) { Debug.Log("Analytics EventEnd " + param.id); }
        public override void LevelStart(TJGsa.Param param) { Debug.Log("Analytics LevelStart " + param.id); }
        public override void LevelFinish(TJGsa.Param param) { Debug.Log("Analytics LevelFinish " + param.id); }
        public override void LevelFail(TJGsa.Param param) { Debug.Log("Analytics LevelFail " + param.id); }
    }
}
