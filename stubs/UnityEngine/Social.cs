// Stand-in for UnityEngine.Social, the sign-in and leaderboard service: the local user signs in, and a
// report is printed and answered with success. Only a test's own call sets refuses, to make the
// sign-in fail.
using System;

namespace UnityEngine
{
    public static class Social
    {
        public static LocalUser localUser = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("Score " + score + " reported to " + board);
            callback(true);
        }

        public class LocalUser
        {
            public bool authenticated;
            public bool refuses;

            public void Authenticate(Action<bool> callback)
            {
                authenticated = !refuses;
                callback(authenticated);
            }
        }
    }
}
