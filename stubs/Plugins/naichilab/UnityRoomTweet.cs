// Stand-in for naichilab's tweet helper: builds a tweet-intent address with the game's page, the
// text and the hashtags escaped, and opens it through Application.OpenURL (the engine logs it).
using System;
using System.Linq;
using UnityEngine;

namespace naichilab
{
    public static class UnityRoomTweet
    {
        public static void Tweet(string gameId, string text, params string[] hashtags)
        {
            string tags = string.Join(",", (hashtags ?? new string[0]).Where(t => !string.IsNullOrEmpty(t)));
            Application.OpenURL("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(text ?? "")
                + "&url=" + Uri.EscapeDataString("https://unityroom.com/games/" + gameId)
                + "&hashtags=" + Uri.EscapeDataString(tags));
        }
    }
}
