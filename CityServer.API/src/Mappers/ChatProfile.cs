/*
 * AutoMapper profile for chat data. It defines two-way maps between the chat room, chat and chat
 * line entities and their DAL models, plus conversions from the request and entity types to the
 * API room and line shapes.
 */
using AutoMapper;

namespace CityServer.API.Mappers
{
    public class ChatProfile : Profile
    {
        public ChatProfile()
        {
            CreateMap<DAL.Entity.chatroom, DAL.ChatRoomModel>();
            CreateMap<DAL.ChatRoomModel, DAL.Entity.chatroom>();
            CreateMap<API.Services.Requests.ChatRoomRequest, DAL.Entity.chatroom>();
            // The only map here that ignores destination members the request lacks.
            CreateMap<API.Services.Requests.CheckChatRequest, DAL.CheckChatModel>().IgnoreAllUnmapped();

            CreateMap<DAL.Entity.chatroom, API.Services.RoomLine>();
            CreateMap<DAL.Entity.chat, DAL.ChatModel>();
            CreateMap<DAL.ChatModel, DAL.Entity.chat>();

            CreateMap<DAL.Entity.chatline, DAL.ChatLineModel>();
            CreateMap<DAL.ChatLineModel, DAL.Entity.chatline>();
            CreateMap<DAL.Entity.chatline, API.Services.ChatLine>();
        }
    }
}
