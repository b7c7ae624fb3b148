/*
 * Bit-flag set of messengers; viber and telegram combined give 3.
 */
using System;

namespace CityServer.DAL.Helpers
{
    [Flags]
    public enum Messengers
    {
        none = 0,
        viber = 1,
        telegram = 2
    }
}
