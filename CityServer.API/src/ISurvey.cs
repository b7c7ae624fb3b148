using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using SwaggerWcf.Attributes;

namespace CityServer.API
{
    /// <summary>
    /// Survey service's contract
    /// </summary>
    [ServiceContract]
    public interface ISurvey
    {
        /// <summary>
        /// Get a pageable list of active Surveys
        /// </summary>
        /// <param name="request">Search criterions</param>
        /// <returns>SurveyList</returns>
        [SwaggerWcfPath("GetListSurveys", "To Get a pageable list of active Surveys")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", typeof(DAL.SurveyList))]
        [SwaggerWcfReturnType(typeof(DAL.SurveyList))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", typeof(Core.ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/json/getlistsurveys")]
        Stream GetListSurveys(Services.SimpleSearch request);

        /// <summary>
        /// Get a pageable list of Surveys from the user
        /// </summary>
        /// <param name="request">Search criterions</param>
        /// <returns>SurveyList</returns>
        [SwaggerWcfPath("GetListOfMySurveys", "To Get a pageable list of my Surveys")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", typeof(DAL.SurveyList))]
        [SwaggerWcfReturnType(typeof(DAL.SurveyList))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", typeof(Core.ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/json/getlistofmysurveys")]
        Stream GetListOfMySurveys(Services.SimpleSearch request);

        /// <summary>
        /// Get a single Survey by request.parentid value
        /// </summary>
        /// <param name="request">Search criterion (parentid mandatory)</param>
        /// <returns>SurveyModel</returns>
        [SwaggerWcfPath("GetSurvey", "To Get a single Survey by request.parentid value")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", typeof(DAL.SurveyModel))]
        [SwaggerWcfReturnType(typeof(DAL.SurveyModel))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", typeof(Core.ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/json/getsurvey")]
        Stream GetSurvey(Services.SimpleSearch request);

        /// <summary>
        /// To start to answer on Survey's questions. Survey get by request.parentid value
        /// </summary>
        /// <param name="request">Search criterion (parentid mandatory)</param>
        /// <returns>SurveyModel</returns>
        [SwaggerWcfPath("StartUseSurvey", "To start to answer on Survey's questions. Survey get by request.parentid value")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", typeof(DAL.SurveyModel))]
        [SwaggerWcfReturnType(typeof(DAL.SurveyModel))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", typeof(Core.ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/json/startusesurvey")]
        Stream StartUseSurvey(Services.SimpleSearch request);
        
        /// <summary>
        /// To add an answers on Survey's questions. Survey get by request.id value
        /// </summary>
        /// <param name="request">add an AnswerModel (SurveyId mandatory)</param>
        /// <returns>long id</returns>
        [SwaggerWcfPath("AddAnswersOnSurvey", "To add an answers on Survey's questions. Survey get by request.id value")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", typeof(Services.LongId))]
        [SwaggerWcfReturnType(typeof(Services.LongId))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", typeof(Core.ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/json/addanswersonsurvey")]
        Stream AddAnswersOnSurvey(DAL.SurveyModel request);

        /// <summary>
        /// To count of answer on Survey's questions. Survey get by id value
        /// </summary>
        /// <param name="id">Survey's id</param>
        /// <returns>SurveyModel</returns>
        [SwaggerWcfPath("GetSurveyStat", "To count of answer on Survey's questions. Survey get by id value")]
        [SwaggerWcfHeader("Authorization", false, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", false, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", typeof(DAL.SurveyModel))]
        [SwaggerWcfReturnType(typeof(DAL.SurveyModel))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", typeof(Core.ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/json/getsurveystat/{id}")]
        Stream GetSurveyStat(string id);
    }
}
