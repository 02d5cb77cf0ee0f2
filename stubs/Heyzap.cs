// Stand-in for the Heyzap ads SDK, an ad service: no network and no ads. A fetch is answered on a
// later frame with "available"; showing an available ad reports "show", for an incentivized ad
// "incentivized_result_complete", then "hide", and uses the ad up; showing one not available
// reports "failed".
using System;
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds
{
    public const int FLAG_NO_OPTIONS = 0;

    public static void start (string publisherId, int options)
    {
        if (HeyzapSession.instance) return;
        GameObject session = new GameObject ("Heyzap");
        HeyzapSession.instance = session.AddComponent<HeyzapSession> ();
        UnityEngine.Object.DontDestroyOnLoad (session);
    }
}

/// <summary>The SDK's session, from start on: it lives across scene loads and answers fetches on a later frame.</summary>
public class HeyzapSession : MonoBehaviour
{
    internal static HeyzapSession instance;
    List<Action> answers = new List<Action> ();
    HashSet<string> available = new HashSet<string> ();

    void Update ()
    {
        List<Action> due = answers;
        answers = new List<Action> ();
        foreach (Action answer in due) answer ();
    }

    internal static void Fetch (string unit, string tag, Action<string, string> listener)
    {
        if (!instance) return;
        instance.answers.Add (delegate {
            instance.available.Add (unit + tag);
            if (listener != null) listener ("available", tag);
        });
    }

    internal static bool IsAvailable (string unit, string tag)
    {
        return instance && instance.available.Contains (unit + tag);
    }

    internal static void Show (string unit, string tag, Action<string, string> listener, bool incentivized)
    {
        if (listener == null) listener = delegate { };
        if (!IsAvailable (unit, tag)) {
            listener ("failed", tag);
            return;
        }
        instance.available.Remove (unit + tag);
        listener ("show", tag);
        if (incentivized) listener ("incentivized_result_complete", tag);
        listener ("hide", tag);
    }
}

public class HZInterstitialAd
{
    public delegate void AdDisplayListener (string adState, string adTag);
    static Action<string, string> listener;

    public static void setDisplayListener (AdDisplayListener displayListener)
    {
        listener = (state, tag) => displayListener (state, tag);
    }

    public static void fetch (string tag)
    {
        HeyzapSession.Fetch ("interstitial:", tag, listener);
    }

    public static void show (string tag)
    {
        HeyzapSession.Show ("interstitial:", tag, listener, false);
    }
}

public class HZIncentivizedAd
{
    public delegate void AdDisplayListener (string adState, string adTag);
    static Action<string, string> listener;

    public static void setDisplayListener (AdDisplayListener displayListener)
    {
        listener = (state, tag) => displayListener (state, tag);
    }

    public static void fetch (string tag)
    {
        HeyzapSession.Fetch ("incentivized:", tag, listener);
    }

    public static bool isAvailable (string tag)
    {
        return HeyzapSession.IsAvailable ("incentivized:", tag);
    }

    public static void show (string tag)
    {
        HeyzapSession.Show ("incentivized:", tag, listener, true);
    }
}
