// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK): prints each event it is sent.
using System;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize() => Console.WriteLine("[analytics] initialized");

        public static void NewDesignEvent(string eventName) => Console.WriteLine("[analytics] design " + eventName);

        public static void NewDesignEvent(string eventName, float eventValue) => Console.WriteLine("[analytics] design " + eventName + " = " + eventValue);
    }
}
