using System;

namespace CityServer.BLL.Core
{
    /// <summary>
    /// System.Random shared by concurrent requests: calls are serialized, as Random is not thread-safe.
    /// </summary>
    public class Randomizer
    {
        private readonly Random random = new Random();

        public int Next(int minValue, int maxValue)
        {
            lock (random)
                return random.Next(minValue, maxValue);
        }
    }
}
