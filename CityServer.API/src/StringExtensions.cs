using System.IO;
using System.Text;

namespace CityServer.API
{
    public static class StringExtensions
    {
        /// <summary>
        /// The text as a UTF-8 stream, for the body of an answer.
        /// </summary>
        public static Stream ToStream(this string s)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(s ?? string.Empty));
        }
    }
}
