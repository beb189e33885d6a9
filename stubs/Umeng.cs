// Stand-in for the Umeng analytics plug-in: each call prints one line with its values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Console.WriteLine("Event " + eventId + " " + string.Join(" ", attributes.Select(a => a.Key + "=" + a.Value)));
        }
    }

    public static class GA
    {
        public enum PaySource { AppStore }

        public static void Pay(double cash, PaySource source, string item, int amount, double price)
        {
            Console.WriteLine("Pay " + cash + " " + source + " item=" + item + " amount=" + amount + " price=" + price);
        }

        public static void Buy(string item, int amount, double price)
        {
            Console.WriteLine("Buy " + item + " amount=" + amount + " price=" + price);
        }
    }
}
