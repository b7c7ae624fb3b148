/*
 * Sends a push message to a chat-bot HTTP endpoint. PushMessage takes the URL and API key from
 * ConfigHelper according to the messenger, builds a JSON body and POSTs it, blocking until the
 * response arrives. It only logs the response status and returns nothing.
 */
using System.Net.Http;
using CityServer.BLL.Core;
using Newtonsoft.Json;
using System.Text;

namespace CityServer.DAL.Helpers
{
    public class ChatBotHelper
    {
        internal static void PushMessage<T>(Messengers messenger, string map, T userId, object payload)
        {
            Logger.TraceLogST("PushMessage(map, userId, payload)");
            Logger.TraceLogST("Map: " + map);
            Logger.TraceLogST(string.Format("UserId: {0}", userId));
            Logger.TraceLogST("Payload: " + JsonConvert.SerializeObject(payload));
            var url = ConfigHelper.Get("ChatBotUrl", "http://api.pipe.bot/push");
            string apiKey = null;
            // viber and telegram each replace both url and apiKey. Any other messenger keeps the
            // ChatBotUrl value and sends apikey as null. A missing config key is created by
            // ConfigHelper.Get with an empty value.
            switch (messenger)
            {
                case Messengers.viber:
                    apiKey = ConfigHelper.Get("ChatBotViberApiKey", string.Empty);
                    url = ConfigHelper.Get("ChatBotViberUrl", string.Empty);
                    break;
                case Messengers.telegram:
                    apiKey = ConfigHelper.Get("ChatBotTelegramApiKey", string.Empty);
                    url = ConfigHelper.Get("ChatBotTelegramUrl", string.Empty);
                    break;
            }
            // user_id is sent as a query-style string: for example, userId 42 becomes
            // "?user_id=42".
            var request = new {map, user_id = $"?user_id={userId}", apikey = apiKey, payload};
            using (var client = new HttpClient())
            {
                // This trace copies map, user_id and payload, but not apikey.
                Logger.TraceLogST("Sending message: " + JsonConvert.SerializeObject(new {request.map, request.user_id, request.payload}));
                // .Result blocks the calling thread. A non-success status code does not throw
                // here. A network failure surfaces as an AggregateException.
                var response = client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json")).Result;
                Logger.TraceLogST($"Response: StatusCode='{response.StatusCode}', ReasonPhrase='{response.ReasonPhrase}'");
            }
        }
    }
}
