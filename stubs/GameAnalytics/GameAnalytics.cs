// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK): records each event and prints it.
using System;
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static readonly List<string> Events = new();

        public static void Initialize() => Console.WriteLine("[analytics] initialized");

        public static void NewDesignEvent(string eventName) => Record("design " + eventName);

        public static void NewDesignEvent(string eventName, float eventValue) => Record("design " + eventName + " = " + eventValue);

        static void Record(string e)
        {
            Events.Add(e);
            Console.WriteLine("[analytics] " + e);
        }
    }
}
