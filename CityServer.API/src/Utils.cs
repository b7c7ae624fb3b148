/*
 * Accepts an e-mail only when MailAddress parses it to exactly the trimmed text and its host
 * contains a dot.
 */
using System;
using System.Net.Mail;

namespace CityServer.API
{
    public static class Utils
    {
        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;
            try
            {
                var address = new MailAddress(email.Trim());
                return address.Address == email.Trim() && address.Host.Contains(".");
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
