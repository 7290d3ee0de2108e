// Stand-in for the phone's share sheet: it records each request.
using UnityEngine;

public static class Share
{
    public static void CallShare(string title, string subject, string text)
    {
        Engine.log.Add("share sheet: \"" + title + "\" \"" + subject + "\" \"" + text + "\"");
    }
}
