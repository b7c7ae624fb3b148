/*
 * Posts one text message as JSON to the endpoint built from the configured base URL, using the
 * login and password as Basic authentication. The phone is first turned into a full international
 * number. Failures of any kind are logged and never thrown, and the reply's status is only logged,
 * so callers learn nothing of the outcome.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using CityServer.BLL.Core;
using CityServer.DAL.Helpers;
using Newtonsoft.Json;

namespace CityServer.API.Core
{
    /// <summary>
    /// Sends an SMS through the infobip gateway (service 0, the only one set up) at the base URL of
    /// the setting "sms_Url": POST /sms/2/text/advanced with the account's basic credentials.
    /// </summary>
    public static class SmsSender
    {
        public static void Send(int service, string login, string password, string phone, string text, long id)
        {
            try
            {
                // Any other service is refused through the same catch, so it only shows up in the
                // log.
                if (service != 0)
                    throw new NotSupportedException("SMS service " + service + " is not set up");
                // Trimming the slash lets the base URL be set with or without one.
                var url = ConfigHelper.Get("sms_Url", string.Empty).TrimEnd('/') + "/sms/2/text/advanced";
                var body = new
                {
                    messages = new[]
                    {
                        new { destinations = new[] { new { to = InternationalNumber(phone), messageId = id.ToString() } }, text }
                    }
                };
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                        Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password)));
                    // .Result blocks the calling thread until the reply arrives.
                    var response = client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")).Result;
                    Logger.TraceLogST($"SMS {id} to {phone}: {(int)response.StatusCode} {response.ReasonPhrase}");
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLogST("SmsSender.Send: " + ex);
            }
        }

        /// <summary>
        /// Ukrainian numbers are kept without the country code (e.g. 501234567 or 0501234567).
        /// </summary>
        private static string InternationalNumber(string phone)
        {
            var digits = new StringBuilder();
            foreach (var c in phone ?? string.Empty)
                if (char.IsDigit(c)) digits.Append(c);
            var number = digits.ToString();
            // Only digits count: "050 123 45 67" gives 0501234567, ten digits starting with 0,
            // which becomes 380501234567. "501234567" takes the nine-digit branch to the same
            // result. Any other length, such as the twelve digits of "+380501234567", passes
            // unchanged.
            if (number.Length == 9) return "380" + number;
            if (number.Length == 10 && number.StartsWith("0")) return "38" + number;
            return number;
        }
    }
}
