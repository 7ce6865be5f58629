using System.Collections.Generic;

/// <summary>
/// The game's entry to the kit's analytics.
/// </summary>
public class TJSDKBase
{
    public static TJSDKBase Instance = new TJSDKBase();

    /// <summary>
    /// Sends the event through TJGsa.Event.
    /// </summary>
    public void AnalyzeEvent(string id, Dictionary<string, string> dic)
    {
        var param = new TJGsa.Param();
        param.id = id;
        if (dic != null)
        {
            param.dic = dic;
        }
        TJGsa.Event(param);
    }
}
