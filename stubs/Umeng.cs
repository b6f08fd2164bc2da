// Stand-in for Umeng analytics (Umeng.Analytics): no analytics service here; each call prints.
using System;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Console.WriteLine("analytics start " + channelId);
        }

        public static void Event(string eventId)
        {
            Console.WriteLine("analytics event " + eventId);
        }
    }
}
