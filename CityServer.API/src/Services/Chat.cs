using AutoMapper;
using CityServer.API.Core;
using CityServer.API.Services.Requests;
using CityServer.DAL;
using CityServer.DAL.Code;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;
using Newtonsoft.Json;
using SwaggerWcf.Attributes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CityServer.API.Services
{
    [SwaggerWcf("/Services/Chat")]

    public class Chat : BaseService, IChat
    {
        private ChatHelper ch_helper;

        public Chat()
        {
            ch_helper = new ChatHelper(unitOfWork);
        }

        public Chat(bool withoutRequest) : base(withoutRequest)
        {
            ch_helper = new ChatHelper(unitOfWork);
        }

        [SwaggerWcfTag("Chat")]
        public Stream CreateChatRoom(ChatRoomRequest request)
        {
            if (!authorized)
                return Unauthorized(uacode, uamess);
            string JsonModel = JsonConvert.SerializeObject(request);
            LogMsg(JsonModel);

            var chatroom = Mapper.Map<chatroom>(request);
            var xcl = CurrentLoggedUser.GetLoggedUser();

            if (xcl != null)
            {
                long result = ch_helper.CreateRoom(xcl, chatroom);

                if (result > 0)
                {
                    var lid = new LongId { id = result };

                    ch_helper.AddToChat(xcl, result);
                    TimeSpan ts = DateTime.Now - dts;
                    lid.elapsedtime = ts.ToString();

                    return Success(lid, ResponseType.Json);
                }

                if (result == -1)
                {
                    return BadRequest(ErrorCode.LimitsReached, "Досягнуто ліміт створення кімнат чатів");
                }
            }
            return BadRequest(ErrorCode.ElementNotFound);
        }

        public long _createChatRoom(ChatRoomRequest request, users xcl)
        {
            var chatroom = Mapper.Map<chatroom>(request);
            long result = -1;
            if (xcl != null)
            {
                var chatRoomId = ch_helper.CreateRoom(xcl, chatroom);
                if (chatRoomId > 0)
                {
                    result = ch_helper.AddToChat(xcl, chatRoomId);
                    return result;
                }
            }
            return result;
        }

        public long _createChatRoom(ChatRoomRequest request, clients xcl)
        {
            var chatroom = Mapper.Map<chatroom>(request);
            long result = -1;
            if (xcl != null)
            {
                var chatRoomId = ch_helper.CreateRoom(xcl, chatroom);
                if (chatRoomId > 0)
                {
                    result = ch_helper.AddToChat(xcl, chatRoomId);
                    return result;
                }
            }
            return result;
        }

        [SwaggerWcfTag("Chat")]
        public Stream AddToChatRoom(AddToChatRequest request)
        {
            if (!authorized)
                return Unauthorized(uacode, uamess);
            string JsonModel = JsonConvert.SerializeObject(request);
            LogMsg(JsonModel);

            if (request.room_id.HasValue && request.client_id.HasValue)
            {
                var xcl = CurrentLoggedUser.GetUser(request.client_id.Value);

                if (xcl != null)
                {
                    var result = ch_helper.AddToChat(xcl, request.room_id.Value);

                    if (result > 0)
                    {
                        var lid = new LongId { id = result };
                        TimeSpan ts = DateTime.Now - dts;
                        lid.elapsedtime = ts.ToString();

                        return Success(lid, ResponseType.Json);
                    }
                }
            }
            return BadRequest(ErrorCode.ElementNotFound);
        }

        public long _addToChatRoom(long roomid, users xcl)
        {
            long result = -1;
            if (roomid > 0)
            {
                if ((xcl != null))
                {
                    var chatlineId = ch_helper.AddToChat(xcl, roomid);
                    if (chatlineId > 0)
                    {
                        result = chatlineId;
                    }
                }
            }
            return result;
        }

        public long _addToChatRoom(long roomid, clients xcl)
        {
            long result = -1;
            if (roomid > 0)
            {
                if ((xcl != null))
                {
                    var chatlineId = ch_helper.AddToChat(xcl, roomid);
                    if (chatlineId > 0)
                    {
                        result = chatlineId;
                    }
                }
            }
            return result;
        }

        public long _getChatRoomIdByChatId(long chatid)
        {
           return ch_helper.GetChatRoomIdByChatId(chatid);
        }

        public long _addToChat(long chatid, users xcl)
        {
            var roomuid = ch_helper.GetChatRoomIdByChatId(chatid);
            long result = -1;
            if (roomuid > 0)
            {
                if ((xcl != null))
                {
                    var chatlineId = ch_helper.AddToChat(xcl, roomuid);
                    if (chatlineId > 0)
                    {
                        result = chatlineId;
                    }
                }
            }
            return result;
        }

        public long _addToChat(long chatid, clients xcl)
        {
            var roomuid = ch_helper.GetChatRoomIdByChatId(chatid);
            long result = -1;
            if (roomuid > 0)
            {
                if ((xcl != null))
                {
                    var chatlineId = ch_helper.AddToChat(xcl, roomuid);
                    if (chatlineId > 0)
                    {
                        result = chatlineId;
                    }
                }
            }
            return result;
        }

        [SwaggerWcfTag("Chat")]
        public Stream ConnectToChatRoom(ConnectToChatRequest request)
        {
            if (!authorized)
                return Unauthorized(uacode, uamess);
            if (request.room_id.HasValue)
            {
                var xcl = CurrentLoggedUser.GetLoggedUser();
                if (xcl != null)
                {
                    var result = ch_helper.AddToChat(xcl, request.room_id.Value);
                    if (result > 0)
                    {
                        var lid = new LongId { id = result };
                        TimeSpan ts = DateTime.Now - dts;
                        lid.elapsedtime = ts.ToString();
                        return Success(lid, ResponseType.Json);
                    }

                }
                
            }
            return BadRequest(ErrorCode.ElementNotFound);
        }

        public long _connectToChatRoom(long roomid, users xcl)
        {
            long result = -1;
            if (roomid > 0)
            {
                if ((xcl != null))
                {
                    result = ch_helper.AddToChat(xcl, roomid);

                }
            }
            return result;
        }

        public long _connectToChatRoom(long roomid, clients xcl)
        {
            long result = -1;
            if (roomid > 0)
            {
                if ((xcl != null))
                {
                    result = ch_helper.AddToChat(xcl, roomid);

                }
            }
            return result;
        }

        [SwaggerWcfTag("Chat")]
        public Stream RemoveFromChatRoom(ConnectToChatRequest request)
        {
            if (!authorized)
                return Unauthorized(uacode, uamess);
            if (request.room_id.HasValue)
            {
                var xcl = CurrentLoggedUser.GetLoggedUser();

                if (xcl != null)
                {
                    var result = ch_helper.RemoveFromChat(xcl, request.room_id.Value);
                    if (result >= 0)
                    {
                        var lid = new LongId { id = result };
                        TimeSpan ts = DateTime.Now - dts;
                        lid.elapsedtime = ts.ToString();
                        return Success(lid, ResponseType.Json);
                    }

                }
            }
            return BadRequest(ErrorCode.ElementNotFound);
        }

        public long _removeFromChatRoom(long roomid, users xcl)
        {
            long result = -1;
            if (roomid > 0)
            {
                if ((xcl != null))
                {
                    result = ch_helper.RemoveFromChat(xcl, roomid);

                }
            }
            return result;
        }

        public long _removeFromChatRoom(long roomid, clients xcl)
        {
            long result = -1;
            if (roomid > 0)
            {
                if ((xcl != null))
                {
                    result = ch_helper.RemoveFromChat(xcl, roomid);

                }
            }
            return result;
        }

        [SwaggerWcfTag("Chat")]
        public Stream CheckChatRoom(CheckChatRequest request)
        {
            if (!authorized)
                return Unauthorized(uacode, uamess);
            string JsonModel = JsonConvert.SerializeObject(request);
            LogMsg(JsonModel);
            if (request.room_id.HasValue && request.lastread_date != null)
            {
                var checkchat = Mapper.Map<CheckChatModel>(request);

                JsonModel = JsonConvert.SerializeObject(checkchat);
                LogMsg(JsonModel);

                var xcl = CurrentLoggedUser.GetLoggedUser();

                if (xcl != null && checkchat.lastread_date.HasValue)
                {
                    int count = ch_helper.GetCountNewMessages(xcl, request.room_id.Value, checkchat.lastread_date.Value);

                    if (count >= 0)
                    {
                        var result = new Count { count = count };
                        TimeSpan ts = DateTime.Now - dts;
                        result.elapsedtime = ts.ToString();
                        return Success(result, ResponseType.Json);
                    }
                }
            }
            return BadRequest(ErrorCode.ElementNotFound);
        }

        public int _checkChatRoom(long room_id, DateTime? lastread_date, users xcl)
        {
            int result = -1;
            if (room_id > 0 && lastread_date.HasValue)
            {
                if ((xcl != null) && lastread_date.HasValue)
                {
                    result = ch_helper.GetCountNewMessages(xcl, room_id, lastread_date.Value);

                }
            }
            return result;
        }

        public int _checkChatRoom(long room_id, DateTime? lastread_date, clients xcl)
        {
            int result = -1;
            if (room_id > 0 && lastread_date.HasValue)
            {
                if ((xcl != null) && lastread_date.HasValue)
                {
                    result = ch_helper.GetCountNewMessages(xcl, room_id, lastread_date.Value);

                }
            }
            return result;
        }

        [SwaggerWcfTag("Chat")]
        public Stream ListMyChatRooms()
        {
            if (!authorized)
                return Unauthorized(uacode, uamess); // Return Your Unauthorized;

            var xcl = CurrentLoggedUser.GetLoggedUser();
            if (xcl != null)
            {
                List<chat> chats = ch_helper.GetChats(xcl);
                var result = new RoomList();
                result.list = new List<RoomLine>();
                TimeSpan ts;
                foreach (var chat in chats)
                {
                    List<chatroom> chatrooms = ch_helper.GetRoomsById(chat.id);
                    foreach (var room in chatrooms)
                    {
                        if (room != null && room.is_closed < 1)
                        {
                            var roomformodel = Mapper.Map<RoomLine>(room);
                            var moderator = CurrentLoggedUser.GetUser(room.moderator);
                            if (moderator != null)
                                roomformodel.moderatorname = moderator.name + " " + moderator.surname;
                            else
                            {
                                var moderatoruser = CurrentLoggedUser.GetUserUser(room.moderator);
                                if (moderatoruser != null)
                                    roomformodel.moderatorname = moderatoruser.name + " " + moderatoruser.surname;
                            }
                            result.list.Add(roomformodel);

                        }
                    }
                }
                result.count = result.list.Count;
                ts = DateTime.Now - dts;
                result.elapsedtime = ts.ToString();
                return Success(result, ResponseType.Json); // Done
            }
            else
                return BadRequest(ErrorCode.ElementNotFound); // Return Not Found
        }

        public RoomList _listChatRooms(users xcl)
        {
            var result = new RoomList();
            result.list = new List<RoomLine>();
            if (xcl != null)
            {
                List<chat> chats = ch_helper.GetChats(xcl);

                foreach (var chat in chats)
                {
                    var room = ch_helper.GetRoomById(chat.id);

                    if (room != null)
                    {
                        var roomformodel = Mapper.Map<RoomLine>(room);
                        var moderator = unitOfWork.clientsRepository.GetBoth(room.moderator);
                        if (moderator != null)
                            roomformodel.moderatorname = moderator.name + " " + moderator.surname;
                        else
                        {
                            var moderatoruser = unitOfWork.usersRepository.GetBoth(room.moderator);
                            if (moderatoruser != null)
                                roomformodel.moderatorname = moderatoruser.name + " " + moderatoruser.surname;
                        }
                        roomformodel.count = ch_helper.GetCountMessages(room.id);
                        result.list.Add(roomformodel);

                    }

                }
                result.count = result.list.Count;
            }
            return result;
        }

        public bool _isNewLines(DateTime lr)
        {
            return ch_helper.GetCountNewLines(lr) > 0;
        }

        public RoomList _listChatRooms(DateTime lr)
        {
            var result = new RoomList();
            result.list = new List<RoomLine>();
            List<chat> chats = ch_helper.GetChats(lr);

            foreach (var chat in chats)
            {
                var room = ch_helper.GetRoomById(chat.id);

                if (room != null)
                {
                    var roomformodel = Mapper.Map<RoomLine>(room);
                    var moderator = unitOfWork.clientsRepository.GetBoth(room.moderator);
                    if (moderator != null)
                        roomformodel.moderatorname = moderator.name + " " + moderator.surname;
                    else
                    {
                        var moderatoruser = unitOfWork.usersRepository.GetBoth(room.moderator);
                        if (moderatoruser != null)
                            roomformodel.moderatorname = moderatoruser.name + " " + moderatoruser.surname;
                    }
                    if (result.list.AsQueryable().Where(x => x.id == room.id).Count() <= 0)
                    {
                        roomformodel.count = ch_helper.GetCountMessages(room.id, lr);
                        result.list.Add(roomformodel);
                    }

                }

            }
            result.count = result.list.Count;
            return result;
        }

        public RoomList _listChatRooms(clients xcl)
        {
            var result = new RoomList();
            result.list = new List<RoomLine>();
            if (xcl != null)
            {
                List<chat> chats = ch_helper.GetChats(xcl);

                foreach (var chat in chats)
                {
                    var room = ch_helper.GetRoomById(chat.id);

                    if (room != null)
                    {
                        var roomformodel = Mapper.Map<RoomLine>(room);
                        var moderator = unitOfWork.clientsRepository.GetBoth(room.moderator);
                        if (moderator != null)
                            roomformodel.moderatorname = moderator.name + " " + moderator.surname;
                        else
                        {
                            var moderatoruser = unitOfWork.usersRepository.GetBoth(room.moderator);
                            if (moderatoruser != null)
                                roomformodel.moderatorname = moderatoruser.name + " " + moderatoruser.surname;
                        }
                        roomformodel.count = ch_helper.GetCountMessages(room.id);
                        result.list.Add(roomformodel);

                    }

                }
                result.count = result.list.Count;
            }
            return result;
        }

        public int _getCountMessages(long id)
        {
            return ch_helper.GetCountMessages(id);
        }

        public int _getCChats(int xcc, long room)
        {
            return ch_helper.GetCChats(xcc, room);
        }

        [SwaggerWcfTag("Chat")]
        public Stream DownLoadMessages(DownLoadMessagesRequest request)
        {
            if (!authorized)
                return Unauthorized(uacode, uamess); // Return Your Unauthorized;

            string JsonModel = JsonConvert.SerializeObject(request);
            LogMsg(JsonModel);
            var xcl = CurrentLoggedUser.GetLoggedUser();
            
            if (xcl != null && request.room_id.HasValue)
            {
                if (request.room_id.Value == 0)
                    return BadRequest(ErrorCode.InvalidParameters, "Chat_Room Id==0");

                
                var npage = request.page ?? 0;
                var psize = request.pagesize ?? 10;

                if (npage > 0)
                    npage -= 1;

                if (npage < 0)
                    npage = 0;

                if (psize < 1)
                    psize = 10;

                DateTime? afterDate = null;
                try
                {
                    if (request.after_date != null)
                        afterDate = Convert.ToDateTime(request.after_date);
                }
                catch
                {
                    return BadRequest(ErrorCode.InvalidParameters, "after_date is not a date");
                }

                List<chatline> chatlines = ch_helper.GetPageMessages(xcl, request.room_id.Value, npage, psize, afterDate);
                var result = new MessageList();
                result.list = new List<ChatLine>();
                foreach (var chat in chatlines)
                {
                    var message = Mapper.Map<ChatLine>(chat);
                    var client = LoggedUser.GetUserST(_getUnitOfWork(), chat.client_id);
                    if (client != null)
                        message.clientname = client.name + " " + client.surname;
                    else
                    {
                        var user = LoggedUser.GetUserUsersST(_getUnitOfWork(), chat.client_id);
                        if (user != null)
                            message.clientname = user.name + " " + user.surname;
                    }
                    result.list.Insert(0, message);
                    
                }
                result.count = result.list.Count;
                TimeSpan ts = DateTime.Now - dts;
                result.elapsedtime = ts.ToString();
                return Success(result, ResponseType.Json);
            }
            return BadRequest(ErrorCode.ElementNotFound);
        }

        public chatroom _getRoom(long id)
        {
            return ch_helper.GetRoomById(id);
        }

        public MessageList _downLoadMessages(DownLoadMessagesRequest request, DateTime? lr = null)
        {
            var result = new MessageList();
            result.list = new List<ChatLine>();
            if (request.room_id.HasValue)
            {
                var npage = request.page ?? 0;
                var psize = request.pagesize ?? 20;


                if (npage > 0)
                    npage -= 1;

                if (npage < 0)
                    npage = 0;



                List<chatline> chatlines = ch_helper.GetPageMessages(request.room_id.Value, npage, psize, lr);

                foreach (var chat in chatlines)
                {
                    var message = Mapper.Map<ChatLine>(chat);
                    var client = LoggedUser.GetUserST(_getUnitOfWork(), chat.client_id);

                    if (client != null)
                        message.clientname = client.name + " " + client.surname;
                    else
                    {
                        var user = LoggedUser.GetUserUsersST(_getUnitOfWork(), chat.client_id);

                        if (user != null)
                            message.clientname = user.name + " " + user.surname;
                    }
                    result.list.Insert(0, message);


                }

                result.count = result.list.Count;
            }
            return result;
        }

        public MessageList _downLoadMessages(DownLoadMessagesRequest request, users xcl)
        {
            var result = new MessageList();
            result.list = new List<ChatLine>();
            if (xcl != null && request.room_id.HasValue)
            {
                var npage = request.page ?? 0;
                var psize = request.pagesize ?? 10;

                if (npage > 0)
                    npage -= 1;

                if (npage < 0)
                    npage = 0;

                List<chatline> chatlines = ch_helper.GetPageMessages(xcl, request.room_id.Value, npage, psize);

                foreach (var chat in chatlines)
                {
                    var message = Mapper.Map<ChatLine>(chat);
                    var client = LoggedUser.GetUserST(_getUnitOfWork(), chat.client_id);
                    if (client != null)
                        message.clientname = client.name + " " + client.surname;
                    else
                    {
                        var user = LoggedUser.GetUserUsersST(_getUnitOfWork(), chat.client_id);
                        if (user != null)
                            message.clientname = user.name + " " + user.surname;
                    }
                    result.list.Insert(0, message);
                }

                result.count = result.list.Count;
            }
            return result;
        }

        public MessageList _downLoadMessages(DownLoadMessagesRequest request, clients xcl)
        {
            var result = new MessageList();
            result.list = new List<ChatLine>();
            if (xcl != null && request.room_id.HasValue)
            {
                var npage = request.page ?? 0;
                var psize = request.pagesize ?? 10;

                if (npage > 0)
                    npage -= 1;

                if (npage < 0)
                    npage = 0;

                List<chatline> chatlines = ch_helper.GetPageMessages(xcl, request.room_id.Value, npage, psize);

                foreach (var chat in chatlines)
                {
                    var message = Mapper.Map<ChatLine>(chat);
                    var client = LoggedUser.GetUserST(_getUnitOfWork(), chat.client_id);
                    if (client != null)
                        message.clientname = client.name + " " + client.surname;
                    else
                    {
                        var user = LoggedUser.GetUserUsersST(_getUnitOfWork(), chat.client_id);
                        if (user != null)
                            message.clientname = user.name + " " + user.surname;
                    }
                    result.list.Insert(0, message);
                }

                result.count = result.list.Count;
            }
            return result;
        }

        [SwaggerWcfTag("Chat")]
        public Stream AddMessage(AddMessageRequest request)
        {
            if (!authorized)
                return Unauthorized(uacode, uamess);
            string JsonModel = JsonConvert.SerializeObject(request);
            LogMsg(JsonModel);
            var psize = request.pagesize ?? 10;

            if (CurrentLoggedUser.UserId.HasValue && request.room_id.HasValue && !string.IsNullOrEmpty(request.text))
            {
                if (request.room_id.Value == 0)
                    return BadRequest(ErrorCode.InvalidParameters, "Chat_Room Id==0");

                var message = new chatline
                {
                    room_id = request.room_id.Value,
                    client_id = CurrentLoggedUser.UserId.Value,
                    text = request.text,
                    create_date = DateTime.Now
                };

                long chatlineId = ch_helper.AddNewMessage(message);


                if (chatlineId > 0)
                {
                    var xcl = CurrentLoggedUser.GetLoggedUser();

                    if (xcl != null && request.room_id.HasValue)
                    {
                        List<chatline> chatlines = ch_helper.GetPageMessages(xcl, request.room_id.Value, 0, psize);
                        var result = new MessageList();
                        result.list = new List<ChatLine>();

                        foreach (var chat in chatlines)
                        {
                            var mess = Mapper.Map<ChatLine>(chat);
                            var client = CurrentLoggedUser.GetUser(chat.client_id);
                            if (client != null)
                                mess.clientname = client.name + " " + client.surname;
                            else
                            {
                                var user = LoggedUser.GetUserUsersST(_getUnitOfWork(), chat.client_id);
                                if (user != null)
                                    mess.clientname = user.name + " " + user.surname;
                            }
                            result.list.Insert(0, mess);
                           
                        }
                        result.count = result.list.Count;
                        TimeSpan ts = DateTime.Now - dts;
                        result.elapsedtime = ts.ToString();
                        return Success(result, ResponseType.Json);
                    }
                }
            }
            return BadRequest(ErrorCode.ElementNotFound);
        }

        public MessageList _addMessage(AddMessageRequest request, users xcl)
        {
            var result = new MessageList();
            result.list = new List<ChatLine>();
            var psize = request.pagesize ?? 10;
            if (xcl != null && request.room_id.HasValue && !string.IsNullOrEmpty(request.text))
            {
                var message = new chatline
                {
                    room_id = request.room_id.Value,
                    client_id = xcl.id,
                    text = request.text,
                    create_date = DateTime.Now
                };

                long chatlineId = ch_helper.AddNewMessage(message);


                if (chatlineId > 0)
                {
                    if (xcl != null && request.room_id.HasValue)
                    {
                        List<chatline> chatlines = ch_helper.GetPageMessages(xcl, request.room_id.Value, 0, psize);

                        foreach (var chat in chatlines)
                        {
                            var mess = Mapper.Map<ChatLine>(chat);

                            var client = LoggedUser.GetUserST(_getUnitOfWork(), chat.client_id);
                            if (client != null)
                                mess.clientname = client.surname + " " + client.name;
                            else
                            {
                                var user = LoggedUser.GetUserUsersST(_getUnitOfWork(), chat.client_id);
                                if (user != null)
                                    mess.clientname = user.surname + " " + user.name;
                            }
                            result.list.Insert(0, mess);
                        }
                        result.count = result.list.Count;
                    }
                }
            }
            return result;
        }

        public MessageList _addMessage(AddMessageRequest request, clients xcl)
        {
            var result = new MessageList();
            result.list = new List<ChatLine>();
            var psize = request.pagesize ?? 10;
            if (xcl != null && request.room_id.HasValue && !string.IsNullOrEmpty(request.text))
            {
                var message = new chatline
                {
                    room_id = request.room_id.Value,
                    client_id = xcl.id,
                    text = request.text,
                    create_date = DateTime.Now
                };

                long chatlineId = ch_helper.AddNewMessage(message);


                if (chatlineId > 0)
                {
                    if (xcl != null && request.room_id.HasValue)
                    {
                        List<chatline> chatlines = ch_helper.GetPageMessages(xcl, request.room_id.Value, 0, psize);

                        foreach (var chat in chatlines)
                        {
                            var mess = Mapper.Map<ChatLine>(chat);

                            var client = LoggedUser.GetUserST(_getUnitOfWork(), chat.client_id);
                            if (client != null)
                                mess.clientname = client.surname + " " + client.name;
                            else
                            {
                                var user = LoggedUser.GetUserUsersST(_getUnitOfWork(), chat.client_id);
                                if (user != null)
                                    mess.clientname = user.surname + " " + user.name;
                            }
                            result.list.Insert(0, mess);
                        }
                        result.count = result.list.Count;
                    }
                }
            }
            return result;
        }

        #region for Chat(Locals)
        /// <summary>
        /// Remove Chatroom
        /// </summary>
        /// <param name="chatRoomId"></param>
        [SwaggerWcfTag("Chat")]
        public Stream RemoveChatRoom(long chatRoomId)
        {
            if (!authorized)
                return Unauthorized(uacode, uamess); // Return Your Unauthorized;
            var xcl = CurrentLoggedUser.GetLoggedUser();

            var xroom = unitOfWork.chatroomRepository.AsQueryable().FirstOrDefault(x => x.id == chatRoomId);

            if (xroom != null && xroom.moderator == xcl?.id)
            {
                var chatlines = unitOfWork.chatlineRepository.AsQueryable().Where(x => x.room_id == xroom.id).ToList();

                if (chatlines.Count > 0)
                {
                    foreach (var chat in chatlines)
                    {
                        unitOfWork.chatlineRepository.Delete(chat);
                    }
                    unitOfWork.Commit();
                }

                unitOfWork.chatroomRepository.Delete(xroom);
                unitOfWork.Commit();
                return Success(chatRoomId, ResponseType.Json); // Done 
            }

            else
                return BadRequest(ErrorCode.ElementNotFound);
        }
        #endregion
    }
}
