// A plain stand-in for the outside analytics service: each event is written as one line to
// standard output instead of being sent anywhere.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Analytics
{
    public static class AnalyticsService
    {
        public static void LogEvent(string name, Dictionary<string, object> parameters)
        {
            var line = "analytics: " + name;
            if (parameters != null)
            {
                line += string.Concat(parameters.Select(pair => " " + pair.Key + "=" + pair.Value));
            }
            Console.WriteLine(line);
        }
    }
}
