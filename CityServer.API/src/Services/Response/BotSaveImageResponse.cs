using CityServer.API.Core;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Ответ на запрос сохранения изображения Bot
    /// </summary>
    [DataContract]
    public class BotSaveImageResponse : BotBaseResponse
    {
        /// <summary>
        /// Путь к новому файлу
        /// </summary>
        [DataMember]
        public string NewUrl { get; set; }
    }
}
