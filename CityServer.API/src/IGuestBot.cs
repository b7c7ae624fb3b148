/*
 * Declares the WCF web contract of the guest bot service: five POST operations at fixed URI
 * templates. Each reads its request object straight from the body and returns a Stream, whose
 * bytes WCF sends as the reply unchanged, so the implementation writes the JSON text itself, for
 * example through the string ToStream extension.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using CityServer.API.Services.Requests;

namespace CityServer.API
{
    /// <summary>
    /// Guests of the messenger bots: each operation takes a JSON body, answers JSON, and reads the header "Token".
    /// </summary>
    [ServiceContract]
    public interface IGuestBot
    {
        /// <summary>
        /// With the Bare body style, the JSON body is the GuestBotRegisterRequest itself, not an
        /// object wrapped under the parameter's name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/Register")]
        Stream Register(GuestBotRegisterRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/Update")]
        Stream Update(GuestBotUpdateRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetInformations")]
        Stream GetInformations(BotGetInfoRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetKps")]
        Stream GetKps(BotGetGuestRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/SaveKpRate")]
        Stream SaveKpRate(BotGetGuestKPRequest request);
    }
}
