using CityServer.DAL.Helpers;

namespace CityServer.API.Core
{
    public static class SmsHelper
    {
        /// <summary>
        /// Sends a verification code with the SMS account of the settings (sms_Service, infobip_login,
        /// infobip_pass).
        /// </summary>
        public static void SendSmsCode(string phoneNumber, string code)
        {
            SmsSender.Send(ConfigHelper.Get<int>("sms_Service", 0),
                ConfigHelper.Get<string>("infobip_login", string.Empty),
                ConfigHelper.Get<string>("infobip_pass", string.Empty),
                phoneNumber, "Код підтвердження: " + code, 0);
        }
    }
}
