/*
 * Sends one mail through the SMTP server of the current app_config. It reports the outcome through
 * its ref parameters instead of throwing.
 */
using System;
using System.Net;
using System.Net.Mail;
using CityServer.BLL.Core;
using CityServer.DAL.Code;

namespace CityServer.API.Core
{
    /// <summary>
    /// Sends a mail through the SMTP server of the valid app_config row (smtpHost, smtpPort, smtpFrom,
    /// smtpEnableSsl, smtpUseDefaultCredentials, smtpUsername, smtpPassword).
    /// </summary>
    public static class SendEmail
    {
        public static void Send(string subject, string body, string to, bool isHtml, ref bool success, ref string error)
        {
            // Cleared first, so an early return or any exception leaves it false.
            success = false;
            try
            {
                var settings = new AppConfigHelper().getappconfig();
                if (settings == null || string.IsNullOrEmpty(settings.smtpHost))
                {
                    error = "Mail settings are not set";
                    return;
                }
                // A null port falls back to 25.
                using (var message = new MailMessage(settings.smtpFrom, to, subject, body) { IsBodyHtml = isHtml })
                using (var client = new SmtpClient(settings.smtpHost, settings.smtpPort ?? 25))
                {
                    // A null flag counts as off.
                    client.EnableSsl = settings.smtpEnableSsl == true;
                    client.UseDefaultCredentials = settings.smtpUseDefaultCredentials == true;
                    // Explicit credentials are set only when default ones are off and a user name
                    // is set.
                    if (!client.UseDefaultCredentials && !string.IsNullOrEmpty(settings.smtpUsername))
                        client.Credentials = new NetworkCredential(settings.smtpUsername, settings.smtpPassword);
                    client.Send(message);
                }
                success = true;
            }
            catch (Exception ex)
            {
                // The caller gets only the message; the full exception and the recipient go to the
                // log.
                error = ex.Message;
                Logger.TraceLogST("SendEmail to " + to + ": " + ex);
            }
        }
    }
}
