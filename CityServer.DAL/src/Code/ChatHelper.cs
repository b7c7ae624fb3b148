/*
 * Manages chats, chat rooms and chat lines through the repositories of one unit of work. A chat
 * belongs to a client id, rooms point at a chat through chat_id, and lines point at a room through
 * room_id. The create and add methods first look for a matching open record and return its id.
 * They insert and commit only when no match is found, and return -1 when they neither find nor
 * create one. The read methods filter by client id, room id or a creation date and sort newest
 * first; most of them treat is_closed below 1 as open.
 */
using CityServer.DAL.Contracts;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace CityServer.DAL.Code
{
    public class ChatHelper
    {
        /// <summary>
        /// Every method reads and writes through this one instance, and it is protected so a
        /// subclass can reach it.
        /// </summary>
        protected IUnitOfWork unitOfWork;

        /// <summary>
        /// Builds its own UnitOfWork, so this helper does not share pending changes with other
        /// helpers.
        /// </summary>
        public ChatHelper()
        {
            unitOfWork = new UnitOfWork();
        }

        /// <summary>
        /// Takes a unit of work from the caller, which lets several helpers work on the same set of
        /// changes.
        /// </summary>
        public ChatHelper(IUnitOfWork _unitOfWork)
        {
            unitOfWork = _unitOfWork;
        }

        /// <summary>
        /// Returns the id of an existing open room that matches by contact or by moderator and
        /// name. Otherwise it files the new room under the client's open chat, allowing at most
        /// three open rooms per chat. Example: a chat with 3 open rooms leads to -1 and no insert,
        /// while 2 open rooms lead to an insert.
        /// </summary>
        public long CreateRoom(clients xcc, chatroom room)
        {
            long id = -1;
            chatroom xroom = GetRoom(xcc, room);
            if (xroom == null)
            {
                // The client's first chat with is_closed other than 1 serves as the container for
                // new rooms.
                chat globalChat = unitOfWork.chatRepository.AsQueryable().FirstOrDefault(x => x.client_id == xcc.id && x.is_closed != 1);
                int count = 0;

                if (globalChat != null)
                {
                    // Counts only this chat's rooms whose is_closed is not 1 toward the limit.
                    count = unitOfWork.chatroomRepository.AsQueryable().Count(x => x.chat_id == (long)globalChat.id && x.is_closed != 1);
                }
                else
                {
                    // With no open chat, one is created and committed first so that its id can
                    // become the room's chat_id; count stays 0, so the room is always inserted in
                    // this case.
                    globalChat = new chat { is_closed = 0, create_date = DateTime.Now, lr_date = DateTime.Now, client_id = xcc.id };

                    unitOfWork.chatRepository.Insert(globalChat);
                    unitOfWork.Commit();
                }

                if (count < 3)
                {
                    room.chat_id = globalChat.id;
                    room.is_closed = 0;
                    room.moderator = xcc.id;
                    room.create_date = DateTime.Now;
                    room.lm_date = DateTime.Now;
                    // Sets about to an empty string when it is null, before the insert.
                    if (room.about == null) { room.about = ""; }
                    unitOfWork.chatroomRepository.Insert(room);
                    unitOfWork.Commit();
                    // The id is read back from the room after Commit, and only a positive value
                    // replaces -1.
                    if (room.id > 0)
                        id = room.id;
                }
            }
            else
                id = xroom.id;

            return id;
        }

        /// <summary>
        /// Unlike the client version, this applies no room limit and sets neither chat_id nor
        /// is_closed, so the room keeps whatever values the caller gave it.
        /// </summary>
        public long CreateRoom(users xcc, chatroom room)
        {
            long id = -1;

            chatroom xroom = GetRoom(xcc, room);

            if (xroom == null)
            {
                room.moderator = xcc.id;
                room.create_date = DateTime.Now;
                room.lm_date = DateTime.Now;
                if (room.about == null) { room.about = ""; }
                unitOfWork.chatroomRepository.Insert(room);
                // Commit's return value decides success here: a count above 0 returns the new room
                // id.
                int count = unitOfWork.Commit();
                if (count > 0)
                    id = room.id;
            }
            else
                id = xroom.id;
            return id;
        }

        /// <summary>
        /// Returns -1 when no room has the given id. Otherwise it returns the id of the client's
        /// open chat, creating and committing one when none exists.
        /// </summary>
        public long AddToChat(clients xcc, long room)
        {
            long id = -1;
            chatroom xroom = unitOfWork.chatroomRepository.GetBoth(room);
            if (xroom != null)
            {
                // The lookup matches on client id and is_closed below 1 only.
                chat xchat = GetChat(xcc, room);

                if (xchat == null)
                {                                        
                    xchat = new chat();
                    xchat.create_date = DateTime.Now;
                    xchat.lr_date = DateTime.Now;                    
                    xchat.client_id = xcc.id;
                    xchat.is_closed = 0;

                    unitOfWork.chatRepository.Insert(xchat);

                    int count = unitOfWork.Commit();
                    if (count > 0)
                        id = xchat.id;
                }
                else
                    id = xchat.id;               
            }

            return id;
        }

        public long GetChatRoomIdByChatId(long id)
        {
            long roomId = -1;

            unitOfWork.chatRepository.GetBoth(id);

            return roomId;
        }

        public long AddToChat(users xcc, long room)
        {
            long id = -1;
            chatroom xroom = unitOfWork.chatroomRepository.GetBoth(room);
            if (xroom != null)
            {
                chat xchat = GetChat(xcc, room);

                if (xchat == null)
                {
                    xchat = new chat();
                    xchat.create_date = DateTime.Now;
                    xchat.lr_date = DateTime.Now;
                    xchat.client_id = xcc.id;
                    xchat.is_closed = 0;

                    unitOfWork.chatRepository.Insert(xchat);

                    int count = unitOfWork.Commit();
                    if (count > 0)
                        id = xchat.id;
                }
                else
                    id = xchat.id;
            }

            return id;
        }

        /// <summary>
        /// Marks the room closed (is_closed = 1) and returns its id, or -1 when no room has that
        /// id.
        /// </summary>
        public long RemoveFromChat(clients xcc, long room)
        {
            long id = -1;
            chatroom xroom = unitOfWork.chatroomRepository.GetBoth(room);
            if (xroom != null)
            {
                xroom.is_closed = 1;

                unitOfWork.chatroomRepository.Update(xroom);
                int count = unitOfWork.Commit();
                if (count > 0)
                    id = 0;

                id = xroom.id;
            }

            return id;
        }

        public long RemoveFromChat(users xcc, long room)
        {
            long id = -1;
            chatroom xroom = unitOfWork.chatroomRepository.GetBoth(room);
            if (xroom != null)
            {
                xroom.is_closed = 1;

                unitOfWork.chatroomRepository.Update(xroom);
                int count = unitOfWork.Commit();
                if (count > 0)
                    id = 0;
                id = xroom.id;
            }

            return id;
        }

        /// <summary>
        /// Inserts the line as given, with no fields filled in here; a null line returns -1 without
        /// touching the repository.
        /// </summary>
        public long AddNewMessage(chatline xline)
        {
            long id = -1;
            if (xline != null)
            {
                unitOfWork.chatlineRepository.Insert(xline);

                int count = unitOfWork.Commit();
                if (count > 0)
                    id = xline.id;               
            }
            return id;
        }

        /// <summary>
        /// Returns the client's first chat with is_closed below 1, or null.
        /// </summary>
        public chat GetChat(clients xcc, long room)
        {
            chat chat = null;           

            chat = unitOfWork.chatRepository.AsQueryable().FirstOrDefault(x => x.client_id == xcc.id && x.is_closed < 1);

            return chat;
        }
        public chat GetChat(users xcc, long room)
        {
            chat chat = null;

            chat = unitOfWork.chatRepository.AsQueryable().FirstOrDefault(x => x.client_id == xcc.id && x.is_closed < 1);

            return chat;
        }

        /// <summary>
        /// Looks up an open room first by the candidate's contact_id, then by this moderator
        /// together with the candidate's name; returns null if neither matches.
        /// </summary>
        public chatroom GetRoom(clients xcc, chatroom room)
        {
            chatroom chatroom = unitOfWork.chatroomRepository.AsQueryable().FirstOrDefault(x => x.contact_id == room.contact_id && x.is_closed < 1);
            if (chatroom == null)
            {
                chatroom = unitOfWork.chatroomRepository.AsQueryable().FirstOrDefault(x => x.moderator == xcc.id && x.name == room.name && x.is_closed < 1);
            }

         

            return chatroom;
        }
        /// <summary>
        /// Does the same two-step lookup as the client version, contact_id first and then moderator
        /// plus name.
        /// </summary>
        public chatroom GetRoom(users xcc, chatroom room)
        {
            chatroom chatroom = null;

            if (chatroom == null)
            {
                chatroom = unitOfWork.chatroomRepository.AsQueryable().FirstOrDefault(x => x.contact_id == room.contact_id && x.is_closed < 1);
            }
            if (chatroom == null)
            {
                chatroom = unitOfWork.chatroomRepository.AsQueryable().FirstOrDefault(x => x.moderator == xcc.id && x.name == room.name && x.is_closed < 1);
            }

            return chatroom;
        }

        /// <summary>
        /// Despite the name, this matches on chat_id rather than the room's own id, and returns the
        /// first such room or null.
        /// </summary>
        public chatroom GetRoomById(long chatId)
        {
            chatroom chatroom = unitOfWork.chatroomRepository.GetAll().FirstOrDefault(x => x.chat_id == chatId);

            return chatroom;
        }

        /// <summary>
        /// Returns every room with this chat_id, open or closed, or an empty list.
        /// </summary>
        public List<chatroom> GetRoomsById(long chatId)
        {
            List<chatroom> chatroom = unitOfWork.chatroomRepository.GetAll().Where(x => x.chat_id == chatId).ToList();

            return chatroom;
        }

        /// <summary>
        /// Open here means is_closed other than 1; the newest chat comes first.
        /// </summary>
        public List<chat> GetChats(clients xcc)
        {
            var query = unitOfWork.chatRepository.GetAll();
            List<chat> xchats = null;
          

            xchats = query.Where(x => x.is_closed != 1 && x.client_id == xcc.id).OrderByDescending(x=>x.create_date).ToList();

            return xchats;
        }

        /// <summary>
        /// Finds open chats that had activity since lr in three queries. It collects the distinct
        /// rooms with lines created at or after lr, then those rooms' chat ids, then the open chats
        /// among them, newest first.
        /// </summary>
        public List<chat> GetChats(DateTime lr)
        {
            var query = unitOfWork.chatlineRepository.AsQueryable().Where(x => x.create_date >= lr).Select(x => x.room_id).Distinct().ToList();
            // Rooms with a null chat_id are dropped so that .Value is only read when it is
            // present.
            var chatIds = unitOfWork.chatroomRepository.AsQueryable().Where(x => query.Contains(x.id) && x.chat_id != null).Select(x => x.chat_id.Value).ToList();

            List<chat> xchats = null;

            xchats = unitOfWork.chatRepository.AsQueryable().Where(x => x.is_closed < 1 && chatIds.Contains(x.id)).OrderByDescending(x => x.create_date).ToList();

            return xchats;
        }

        public List<chat> GetChats(users xcc)
        {            
            List<chat> xchats = null;

            xchats = unitOfWork.chatRepository.AsQueryable().Where(x => x.client_id == xcc.id && x.is_closed < 1).OrderByDescending(x => x.create_date).ToList();

            return xchats;
        }

        /// <summary>
        /// Counts the open chats of the given client id; the whole list is loaded and then counted
        /// in memory.
        /// </summary>
        public int GetCChats(int xcc, long room)
        {
            
            List<chat> xchats = null;
           
            xchats = unitOfWork.chatRepository.AsQueryable().Where(x => x.client_id == xcc && x.is_closed <1).OrderByDescending(x => x.create_date).ToList();

            return xchats.Count;
        }

        /// <summary>
        /// Counts lines in the room created at or after lr; the match uses the room and the date
        /// alone.
        /// </summary>
        public int GetCountNewMessages(clients xcc, long room,  DateTime lr)
        {
            
            List<chatline> chatlines = null;

            chatlines = unitOfWork.chatlineRepository.AsQueryable().Where(x => x.room_id == room && x.create_date >= lr).OrderByDescending(x => x.create_date).ToList();



            return chatlines.Count();
        }
        /// <summary>
        /// Counts lines across all rooms created at or after lr.
        /// </summary>
        public int GetCountNewLines( DateTime lr)
        {
           int count=0;
           
            count = unitOfWork.chatlineRepository.AsQueryable().Where(x =>  x.create_date >= lr).Count();



            return count;
        }

        /// <summary>
        /// Counts every line ever posted in the room, with no date bound.
        /// </summary>
        public int GetCountMessages( long room)
        {
            int count = 0;

            count = unitOfWork.chatlineRepository.AsQueryable().Where(x => x.room_id == room ).Count();

            return count;
        }

        /// <summary>
        /// Counts lines in the room whose create_date is at or after lr, with lr itself included.
        /// </summary>
        public int GetCountMessages(long room, DateTime lr)
        {
            int count = 0;

            count = unitOfWork.chatlineRepository.AsQueryable().Where(x => x.room_id == room && x.create_date >= lr).Count();

            return count;
        }

        public int GetCountNewMessages(users xcc, long room, DateTime lr)
        {

            List<chatline> chatlines = null;

            chatlines = unitOfWork.chatlineRepository.AsQueryable().Where(x => x.room_id == room && x.create_date >= lr).OrderByDescending(x => x.create_date).ToList();



            return chatlines.Count();
        }

        /// <summary>
        /// Includes closed chats as well, newest first.
        /// </summary>
        public List<chat> GetChatsAll(clients xcc)
        {

            List<chat> xchats = null;

            xchats = unitOfWork.chatRepository.AsQueryable().Where(x => x.client_id == xcc.id).OrderByDescending(x => x.create_date).ToList();

            return xchats;
        }

        public List<chat> GetChatsAll(users xcc)
        {

            List<chat> xchats = null;

            xchats = unitOfWork.chatRepository.AsQueryable().Where(x => x.client_id == xcc.id).OrderByDescending(x => x.create_date).ToList();

            return xchats;
        }

        /// <summary>
        /// Page is zero-based and ordered newest first. Example: page 2 with size 20 skips 40 lines
        /// and returns the 41st to 60th newest. When after_date is given, only lines at or after it
        /// are paged.
        /// </summary>
        public List<chatline> GetPageMessages(long room, int page, int size, DateTime? after_date=null)
        {
            List<chatline> lines = null;
            if(!after_date.HasValue)
                lines = unitOfWork.chatlineRepository.AsQueryable().Where(x => x.room_id == room).OrderByDescending(x => x.create_date).Skip(page* size).Take(size).ToList();
            else
                lines = unitOfWork.chatlineRepository.AsQueryable().Where(x => x.room_id == room && x.create_date >= after_date.Value).OrderByDescending(x => x.create_date).Skip(page * size).Take(size).ToList();

            return lines;
        }

        public List<chatline> GetPageMessages(clients xcc, long room, int page, int size, DateTime? after_date = null)
        {
            List<chatline> lines = null;
            if(!after_date.HasValue)
                lines = unitOfWork.chatlineRepository.AsQueryable().Where(x => x.room_id == room).OrderByDescending(x => x.create_date).Skip(page * size).Take(size).ToList();
            else
                lines = unitOfWork.chatlineRepository.AsQueryable().Where(x => x.room_id == room && x.create_date >= after_date.Value).OrderByDescending(x => x.create_date).Skip(page * size).Take(size).ToList();

            return lines;
        }

        /// <summary>
        /// Has no after_date filter and pages through all lines of the room, newest first.
        /// </summary>
        public List<chatline> GetPageMessages(users xcc, long room, int page, int size)
        {
            List<chatline> lines = null;


            lines = unitOfWork.chatlineRepository.AsQueryable().Where(x => x.room_id == room ).OrderByDescending(x => x.create_date).Skip(page * size).Take(size).ToList();

            return lines;
        }





    }
}
