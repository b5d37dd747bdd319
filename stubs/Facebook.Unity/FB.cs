// Stand-in for the Facebook SDK (Facebook.Unity): nothing is sent; LogAppEvent prints the event
// with its parameters.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public static class FB
    {
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string args = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Console.WriteLine("event: " + logEvent + " (" + args + ")");
        }
    }
}
