// Stand-in for the sign-in and leaderboard service (GoogleGameServices): not signed in to any service; scores are printed.
using System;
using UnityEngine;

namespace GoogleGameServices
{
    public enum LeaderboardType { HIGHSCORE, KILLS, TIME }

    /// <summary>The start adds it to an always-on object; Awake makes it the instance.</summary>
    public class GSControler : MonoBehaviour
    {
        public static GSControler instance;

        void Awake() { instance = this; }

        void OnDestroy() { if (instance == this) instance = null; }

        public void ReportScore(long score, LeaderboardType type)
        {
            Console.WriteLine("ReportScore " + score + " " + type);
        }
    }
}
