// Stand-in for Google Play Games' PlayGamesPlatform (no Play services here): sign-in always
// succeeds.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public void Authenticate(Action<bool> callback, bool silent)
        {
            if (callback != null) callback(true);
        }
    }
}
