/*
 * Declares the WCF web contract for chat rooms: each operation is a JSON route under /json/ that
 * WCF binds to a method of an implementing service class. Every operation returns a raw Stream, so
 * the implementation writes its own JSON body. The SwaggerWcf attributes then state the real
 * response shape for the generated API description, since a Stream shows none. The Swagger header
 * attributes only document what a caller must send; nothing in this contract reads or checks those
 * headers. The operations fall into three regions by role: creator, participant and moderator.
 */
using System;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using CityServer.API.Services;
using System.IO;
using AutoMapper;
using CityServer.API.Core;
using CityServer.API.Services.Requests;
using System.ServiceModel.Web;
using System.ServiceModel;
using SwaggerWcf.Attributes;

namespace CityServer.API
{
	/// <summary>
	/// ServiceContract makes every OperationContract member below reachable through WCF. WebInvoke
	/// then maps each one onto an HTTP method and a UriTemplate for the REST endpoint.
	/// </summary>
	[ServiceContract]
	public interface IChat
	{
		#region access methods with a creator role

		/// <summary>
		/// Returns a LongId on success, going by SwaggerWcfReturnType, or an ErrorDetail with 400
		/// Bad Request. BodyStyle Bare means the POST body is the ChatRoomRequest JSON object
		/// itself, not wrapped in an outer object named after the parameter. Each operation repeats
		/// the same four header attributes: Authorization and API-KEY are marked required, while
		/// CLIENT-APP and CLIENT-DEVICE are marked optional.
		/// </summary>
		[SwaggerWcfPath("CreateChatRoom", "To Create a new Chat Room and set myself to moderator")]
		[SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
		[SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
		[SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
		[SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.OK, "Success", returnType: typeof(LongId))]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.BadRequest, "Bad request", returnType: typeof(ErrorDetail))]
		[OperationContract]
		[SwaggerWcfReturnType(typeof(LongId))]
		[WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/json/createchatroom")]
		Stream CreateChatRoom(ChatRoomRequest request);

		/// <summary>
		/// Takes an AddToChatRequest as the bare JSON body and is documented to answer with a
		/// LongId. It sits in the creator region, unlike ConnectToChatRoom, which is in the
		/// participant region and takes a different request type.
		/// </summary>
		[SwaggerWcfPath("AddToChatRoom", "To Add a new User to Chat Room")]
		[SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
		[SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
		[SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
		[SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.OK, "Success", returnType: typeof(LongId))]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.BadRequest, "Bad request", returnType: typeof(ErrorDetail))]
		[OperationContract]
		[SwaggerWcfReturnType(typeof(LongId))]
		[WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/json/addtochatroom")]
		Stream AddToChatRoom(AddToChatRequest request);

		#endregion

		#region access methods with a participant role

		/// <summary>
		/// Posts a ConnectToChatRequest as the bare JSON body. RemoveFromChatRoom below takes this
		/// same request type, so changing ConnectToChatRequest changes the body that both routes
		/// accept.
		/// </summary>
		[SwaggerWcfPath("ConnectToChatRoom", "To Connect myself to Chat Room")]
		[SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
		[SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
		[SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
		[SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.OK, "Success", returnType: typeof(LongId))]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.BadRequest, "Bad request", returnType: typeof(ErrorDetail))]
		[OperationContract]
		[SwaggerWcfReturnType(typeof(LongId))]
		[WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/json/connecttochatroom")]
		Stream ConnectToChatRoom(ConnectToChatRequest request);

		/// <summary>
		/// Reuses ConnectToChatRequest rather than its own request type, so connect and remove
		/// expect an identical JSON body and differ only in route. Both document a LongId result.
		/// </summary>
		[SwaggerWcfPath("RemoveFromChatRoom", "To Disconnect myself from a Chat Room")]
		[SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
		[SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
		[SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
		[SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.OK, "Success", returnType: typeof(LongId))]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.BadRequest, "Bad request", returnType: typeof(ErrorDetail))]
		[OperationContract]
		[SwaggerWcfReturnType(typeof(LongId))]
		[WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/json/removefromchatroom")]
		Stream RemoveFromChatRoom(ConnectToChatRequest request);

		/// <summary>
		/// This is the only operation documented to return a Count rather than an id or a list. The
		/// count comes from the posted CheckChatRequest.
		/// </summary>
		[SwaggerWcfPath("CheckChatRoom", "To Check the Chat Room for new messages")]
		[SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
		[SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
		[SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
		[SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.OK, "Success", returnType: typeof(Count))]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.BadRequest, "Bad request", returnType: typeof(ErrorDetail))]
		[OperationContract]
		[SwaggerWcfReturnType(typeof(Count))]
		[WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/json/checkchatroom")]
		Stream CheckChatRoom(CheckChatRequest request);

		/// <summary>
		/// This is the only GET route and the only operation with no parameters, so nothing in the
		/// request body or URI picks the rooms. The result is documented as a RoomList.
		/// </summary>
		[SwaggerWcfPath("ListMyChatRooms", "To Get a list of my chats (where I are as participant)")]
		[SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
		[SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
		[SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
		[SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.OK, "Success", returnType: typeof(RoomList))]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.BadRequest, "Bad request", returnType: typeof(ErrorDetail))]
		[OperationContract]
		[SwaggerWcfReturnType(typeof(RoomList))]
		[WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/json/listmychatrooms")]
		Stream ListMyChatRooms();

		/// <summary>
		/// Takes its paging input from the posted DownLoadMessagesRequest and is documented to
		/// return a MessageList, the same response type as AddMessage.
		/// </summary>
		[SwaggerWcfPath("DownLoadMessages", "To Get a pageable list of messages in chat")]
		[SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
		[SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
		[SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
		[SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.OK, "Success", returnType: typeof(MessageList))]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.BadRequest, "Bad request", returnType: typeof(ErrorDetail))]
		[OperationContract]
		[SwaggerWcfReturnType(typeof(MessageList))]
		[WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/json/downloadmessages")]
		Stream DownLoadMessages(DownLoadMessagesRequest request);

		/// <summary>
		/// Documented to return a MessageList rather than an id. Its Swagger description says the
		/// response holds the first page of the chat's messages after the new one is added. A
		/// client can therefore refresh its view from this single response.
		/// </summary>
		[SwaggerWcfPath("AddMessage", "To Add a new message into Chat and Get a first page of list of messages in Chat")]
		[SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
		[SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
		[SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
		[SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.OK, "Success", returnType: typeof(MessageList))]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.BadRequest, "Bad request", returnType: typeof(ErrorDetail))]
		[OperationContract]
		[SwaggerWcfReturnType(typeof(MessageList))]
		[WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/json/addmessage")]
		Stream AddMessage(AddMessageRequest request);

		#endregion
		
		#region access methods with a moderator role

		/// <summary>
		/// Unlike the other POST operations, this one takes a plain long instead of a request
		/// object. With BodyStyle Bare, WCF must deserialize the whole request body as that single
		/// JSON number, and since the UriTemplate has no variable, the id can come only from the
		/// body. Its UriTemplate is written in mixed case, while every other route here is
		/// lowercase.
		/// </summary>
		[SwaggerWcfPath("RemoveChatRoom", "To Close a Chat Room")]
		[SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
		[SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
		[SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
		[SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.OK, "Success", returnType: typeof(LongId))]
		[SwaggerWcfResponse(System.Net.HttpStatusCode.BadRequest, "Bad request", returnType: typeof(ErrorDetail))]
		[OperationContract]
		[SwaggerWcfReturnType(typeof(LongId))]
		[WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/json/RemoveChatRoom")]
		Stream RemoveChatRoom(long chatRoomId);

		#endregion
	}
}
