/*
 * Drives the chat service over HTTP as signed-in clients. Each test checks the status and JSON of
 * a reply, then reads the chatroom, chat and chatline tables to confirm what was stored.
 * CreateRoom sets up rooms through the service. AddLine writes messages straight into chatline so
 * that tests of counting and paging control the exact dates. Tests use their own signed-in clients
 * and uniquely named rooms, so they do not rely on each other's data. Refusals are told apart by
 * HTTP status and by the numeric code in the JSON body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace CityServer.Tests
{
    /// <summary>
    /// Services/Chat.svc as a signed-in client calls it: rooms, members and messages.
    /// </summary>
    public class ChatTests
    {
        /// <summary>
        /// Base path of the JSON actions; each call appends an action name. RemoveChatRoom alone is
        /// sent in mixed case, with the bare room id as its body.
        /// </summary>
        private const string Chat = "/Services/Chat.svc/json/";

        /// <summary>
        /// Creates a public room owned by the client behind h and returns its id. The assertion
        /// carries the reply text as its message, so a failed setup shows the server's answer
        /// instead of a cast error on a missing id.
        /// </summary>
        private static long CreateRoom(Dictionary<string, string> h, string name)
        {
            var reply = Api.Post(Chat + "createchatroom", new { name, about = "про двір", is_public = true }, h);
            Assert.True(reply.Status == 200, reply.ToString());
            return (long)reply.Json["id"];
        }

        /// <summary>
        /// Writes a message row directly, skipping addmessage, so a test can choose create_date.
        /// The date is a "yyyy-MM-dd HH:mm:ss" string that the checks on lastread_date and
        /// after_date compare against.
        /// </summary>
        private static void AddLine(long roomId, int clientId, string text, string date)
            => Api.Scalar("INSERT INTO chatline (create_date, room_id, client_id, text) VALUES (@d, @r, @c, @t)",
                ("@d", date), ("@r", roomId), ("@c", clientId), ("@t", text));

        [Fact]
        public void CreateChatRoom_MakesTheCallerItsModerator()
        {
            var h = Api.SignedInClient(out int me, out _);
            var reply = Api.Post(Chat + "createchatroom", new { name = Api.Unique("room"), about = "про двір", is_public = true }, h);

            Assert.Equal(200, reply.Status);
            long id = (long)reply.Json["id"];
            // The creator's client id becomes the room's moderator, and a new room starts open
            // with is_closed 0.
            Assert.Equal(me, Convert.ToInt32(Api.Scalar("SELECT moderator FROM chatroom WHERE id = @id", ("@id", id))));
            Assert.Equal(0, Convert.ToInt32(Api.Scalar("SELECT is_closed FROM chatroom WHERE id = @id", ("@id", id))));
        }

        [Fact]
        public void AddToChatRoom_GivesTheOtherClientAChat()
        {
            var h = Api.SignedInClient(out _, out _);
            // The second client is signed in only for its id, which is then added to the room; its
            // headers are discarded.
            Api.SignedInClient(out int other, out _);
            long room = CreateRoom(h, Api.Unique("room"));

            var reply = Api.Post(Chat + "addtochatroom", new { room_id = room, client_id = other }, h);

            Assert.Equal(200, reply.Status);
            // The id in the reply is a chat row, which links a client to a room, and that row
            // belongs to the added client rather than to the caller.
            Assert.Equal(other, Convert.ToInt32(Api.Scalar("SELECT client_id FROM chat WHERE id = @id", ("@id", (long)reply.Json["id"]))));
        }

        [Fact]
        public void ConnectToChatRoom_AnswersTheCallersChat()
        {
            var owner = Api.SignedInClient(out _, out _);
            var h = Api.SignedInClient(out int me, out _);
            // The room belongs to another client, so the caller joins as a newcomer.
            long room = CreateRoom(owner, Api.Unique("room"));

            var reply = Api.Post(Chat + "connecttochatroom", new { room_id = room }, h);

            Assert.Equal(200, reply.Status);
            Assert.Equal(me, Convert.ToInt32(Api.Scalar("SELECT client_id FROM chat WHERE id = @id", ("@id", (long)reply.Json["id"]))));
            // A second connect answers the same chat id, so joining again does not give the caller
            // a new membership.
            Assert.Equal((long)reply.Json["id"], (long)Api.Post(Chat + "connecttochatroom", new { room_id = room }, h).Json["id"]);
        }

        [Fact]
        public void RemoveFromChatRoom_ClosesTheRoom()
        {
            var h = Api.SignedInClient(out _, out _);
            long room = CreateRoom(h, Api.Unique("room"));

            var reply = Api.Post(Chat + "removefromchatroom", new { room_id = room }, h);

            Assert.Equal(200, reply.Status);
            Assert.Equal(room, (long)reply.Json["id"]);
            // The moderator leaving flags the room closed, and the room then drops out of the
            // caller's list, so listmychatrooms shows only open rooms.
            Assert.Equal(1, Convert.ToInt32(Api.Scalar("SELECT is_closed FROM chatroom WHERE id = @id", ("@id", room))));
            Assert.Empty(Api.Get(Chat + "listmychatrooms", h).Json["list"]);
        }

        [Fact]
        public void CheckChatRoom_CountsMessagesSinceLastRead()
        {
            var h = Api.SignedInClient(out int me, out _);
            long room = CreateRoom(h, Api.Unique("room"));
            // Two lines a day apart. With lastread_date at midnight of 2021-03-02, only the 10:00
            // line of that day is newer, so the count is 1.
            AddLine(room, me, "вчора", "2021-03-01 10:00:00");
            AddLine(room, me, "сьогодні", "2021-03-02 10:00:00");

            var reply = Api.Post(Chat + "checkchatroom", new { room_id = room, lastread_date = "2021-03-02 00:00:00" }, h);

            Assert.Equal(200, reply.Status);
            Assert.Equal(1, (int)reply.Json["count"]);
        }

        [Fact]
        public void ListMyChatRooms_ListsMyOpenRoomsWithTheModeratorsName()
        {
            var h = Api.SignedInClient(out _, out _);
            string name = Api.Unique("room");
            long room = CreateRoom(h, name);

            var reply = Api.Get(Chat + "listmychatrooms", h);

            Assert.Equal(200, reply.Status);
            // A fresh client owns exactly one room, so count is 1 and list[0] is that room,
            // carrying the moderator's display name.
            Assert.Equal(1, (int)reply.Json["count"]);
            var line = reply.Json["list"][0];
            Assert.Equal(room, (long)line["id"]);
            Assert.Equal(name, (string)line["name"]);
            Assert.Equal("Клієнт Тест", (string)line["moderatorname"]);
        }

        [Fact]
        public void RemoveChatRoom_DeletesTheRoomWithItsMessagesForItsModeratorOnly()
        {
            var h = Api.SignedInClient(out int me, out _);
            long room = CreateRoom(h, Api.Unique("room"));
            AddLine(room, me, "повідомлення", "2021-03-01 10:00:00");

            // A different signed-in client tries to delete the room. The refusal is code 104, and
            // the message row is still there afterwards.
            var notMine = Api.Post(Chat + "RemoveChatRoom", room.ToString(), Api.SignedInClient(out _, out _));
            Assert.Equal(400, notMine.Status);
            Assert.Equal(104, (int)notMine.Json["code"]);
            Assert.Equal(1L, Convert.ToInt64(Api.Scalar("SELECT COUNT(*) FROM chatline WHERE room_id = @id", ("@id", room))));

            // The moderator's delete answers the room id as plain body text and removes the room
            // together with its chatline rows.
            var reply = Api.Post(Chat + "RemoveChatRoom", room.ToString(), h);

            Assert.Equal(200, reply.Status);
            Assert.Equal(room.ToString(), reply.Body);
            Assert.Equal(0L, Convert.ToInt64(Api.Scalar("SELECT COUNT(*) FROM chatroom WHERE id = @id", ("@id", room))));
            Assert.Equal(0L, Convert.ToInt64(Api.Scalar("SELECT COUNT(*) FROM chatline WHERE room_id = @id", ("@id", room))));
        }

        [Fact]
        public void AddMessage_StoresItAndAnswersTheFirstPage()
        {
            var h = Api.SignedInClient(out int me, out _);
            long room = CreateRoom(h, Api.Unique("room"));

            // addmessage stores the line and answers the room's first page, which here holds only
            // the new line with its author's id and name joined in.
            var reply = Api.Post(Chat + "addmessage", new { room_id = room, text = "Світло не горить" }, h);

            Assert.Equal(200, reply.Status);
            Assert.Equal(1, (int)reply.Json["count"]);
            var line = reply.Json["list"][0];
            Assert.Equal("Світло не горить", (string)line["text"]);
            Assert.Equal(me, (int)line["client_id"]);
            Assert.Equal("Клієнт Тест", (string)line["clientname"]);
            // The id in the reply is read back from chatline to prove the text was stored, not
            // only echoed.
            Assert.Equal("Світло не горить", (string)Api.Scalar("SELECT text FROM chatline WHERE id = @id", ("@id", (long)line["id"])));
        }

        [Fact]
        public void DownLoadMessages_PagesNewestFirstAndFiltersByAfterDate()
        {
            var h = Api.SignedInClient(out int me, out _);
            long room = CreateRoom(h, Api.Unique("room"));
            // Five lines, one per day from 2021-03-01 to 2021-03-05, with texts m1 to m5.
            for (int day = 1; day <= 5; day++)
                AddLine(room, me, "m" + day, "2021-03-0" + day + " 10:00:00");

            var first = Api.Post(Chat + "downloadmessages", new { room_id = room, page = 1, pagesize = 2 }, h);
            var second = Api.Post(Chat + "downloadmessages", new { room_id = room, page = 2, pagesize = 2 }, h);
            var after = Api.Post(Chat + "downloadmessages", new { room_id = room, after_date = "2021-03-03 00:00:00" }, h);

            Assert.Equal(200, first.Status);
            // Pages are cut from the newest line, and each page is listed oldest first. Page 1 of
            // size 2 takes m5 and m4 and shows them as m4, m5; page 2 takes m3 and m2.
            Assert.Equal(new[] { "m4", "m5" }, first.Json["list"].Select(x => (string)x["text"]));
            Assert.Equal(new[] { "m2", "m3" }, second.Json["list"].Select(x => (string)x["text"]));
            // after_date 2021-03-03 00:00 keeps m3 to m5 in ascending order, and count matches the
            // filtered total of 3.
            Assert.Equal(new[] { "m3", "m4", "m5" }, after.Json["list"].Select(x => (string)x["text"]));
            Assert.Equal(3, (int)after.Json["count"]);
        }

        [Fact]
        public void CreateChatRoom_SameNameGivesTheSameRoomAndThreeOpenRoomsAreTheLimit()
        {
            var h = Api.SignedInClient(out _, out _);
            string a = Api.Unique("a");
            long first = CreateRoom(h, a);
            CreateRoom(h, Api.Unique("b"));
            CreateRoom(h, Api.Unique("c"));

            // Creating with an existing name answers the first room's id instead of making a
            // fourth room, so it does not count against the limit.
            Assert.Equal(first, CreateRoom(h, a));

            var fourth = Api.Post(Chat + "createchatroom", new { name = Api.Unique("d") }, h);
            Assert.Equal(400, fourth.Status);
            // A fourth distinct open room is refused with code 108.
            Assert.Equal(108, (int)fourth.Json["code"]);

            // Leaving the first room closes it and frees a slot, so the same fourth name then
            // succeeds: the limit counts open rooms only.
            Api.Post(Chat + "removefromchatroom", new { room_id = first }, h);
            Assert.Equal(200, Api.Post(Chat + "createchatroom", new { name = Api.Unique("d") }, h).Status);
        }

        [Fact]
        public void RoomCalls_AnswerNotFoundForAMissingRoomOrClient()
        {
            var h = Api.SignedInClient(out int me, out _);
            long room = CreateRoom(h, Api.Unique("room"));
            // An id expected to match no room.
            const long missing = 999999999;

            // Every call that names a missing room, or addtochatroom with a missing client,
            // answers 400 with code 104.
            foreach (var reply in new[]
            {
                Api.Post(Chat + "addtochatroom", new { room_id = missing, client_id = me }, h),
                Api.Post(Chat + "addtochatroom", new { room_id = room, client_id = 999999999 }, h),
                Api.Post(Chat + "connecttochatroom", new { room_id = missing }, h),
                Api.Post(Chat + "removefromchatroom", new { room_id = missing }, h),
                Api.Post(Chat + "RemoveChatRoom", missing.ToString(), h),
            })
            {
                Assert.Equal(400, reply.Status);
                Assert.Equal(104, (int)reply.Json["code"]);
            }
        }

        [Fact]
        public void MessageCalls_RefuseRoomZeroAnEmptyTextAndAMissingLastReadDate()
        {
            var h = Api.SignedInClient(out _, out _);
            long room = CreateRoom(h, Api.Unique("room"));

            // Room id 0 is refused with code 100 by addmessage and by downloadmessages. Empty text
            // and a missing lastread_date give code 104 instead.
            var zeroAdd = Api.Post(Chat + "addmessage", new { room_id = 0, text = "x" }, h);
            var zeroDownload = Api.Post(Chat + "downloadmessages", new { room_id = 0 }, h);
            Assert.Equal(400, zeroAdd.Status);
            Assert.Equal(100, (int)zeroAdd.Json["code"]);
            Assert.Equal(400, zeroDownload.Status);
            Assert.Equal(100, (int)zeroDownload.Json["code"]);

            var empty = Api.Post(Chat + "addmessage", new { room_id = room, text = "" }, h);
            var noDate = Api.Post(Chat + "checkchatroom", new { room_id = room }, h);
            Assert.Equal(400, empty.Status);
            Assert.Equal(104, (int)empty.Json["code"]);
            Assert.Equal(400, noDate.Status);
            Assert.Equal(104, (int)noDate.Json["code"]);
        }

        [Fact]
        public void ChatCalls_WithoutSignInAreUnauthorized()
        {
            // Without headers, createchatroom answers 401 with code 101; for listmychatrooms only
            // the status is checked.
            var create = Api.Post(Chat + "createchatroom", new { name = Api.Unique("room") });
            var list = Api.Get(Chat + "listmychatrooms");

            Assert.Equal(401, create.Status);
            Assert.Equal(101, (int)create.Json["code"]);
            Assert.Equal(401, list.Status);
        }
    }
}
