// Stand-in for the Vungle plugin (no ad network here): never has an ad available, plays nothing
// and never pays; the events only exist to be subscribed.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs
{
    public bool IsCompletedView;
    public double TimeWatched;
    public double TotalDuration;
}

public class Vungle
{
    public static Action onAdStartedEvent;
    public static Action<AdFinishedEventArgs> onAdFinishedEvent;
    public static Action<bool> adPlayableEvent;

    public static bool isAdvertAvailable() { return false; }
    public static void playAdWithOptions(Dictionary<string, object> options) { }
}
