// Plumbing for the ad SDK stand-ins (Audience Network and Google Mobile Ads are absent here): ad
// callbacks deferred to the next frame of the player loop, and handler calls whose exceptions are
// logged (as they would be in the SDKs' own callback dispatch) without stopping the caller.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdStandIn
{
    internal static class AdLoop
    {
        sealed class Pending { public int frame; public Action action; }
        static readonly List<Pending> s_Pending = new List<Pending>();

        static AdLoop() { PlayerLoop.s_TweenUpdate += Step; }

        internal static void NextFrame(Action action) { s_Pending.Add(new Pending { frame = Time.frameCount, action = action }); }

        internal static void Raise(Action handler)
        {
            if (handler == null) return;
            try { handler(); }
            catch (Exception e) { PlayerLoop.Log(e); }
        }

        internal static void ClearAll() { s_Pending.Clear(); GoogleMobileAds.Api.RewardBasedVideoAd.Reset(); }

        static void Step(float dt)
        {
            int now = Time.frameCount;
            Pending[] due = s_Pending.FindAll(p => p.frame < now).ToArray();
            s_Pending.RemoveAll(p => p.frame < now);
            foreach (Pending p in due) Raise(p.action);
        }
    }
}
