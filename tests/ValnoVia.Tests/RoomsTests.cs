/*
 * Tests the bridge between XMPP chat and rooms of the chat-room server on port 2500. A Participant
 * joins a room over RTMP as the client would, while a Buddy talks to the user's XMPP account. The
 * tests check that messages cross in both directions, that a room started twice relays each
 * message once, and that stopping leaves a room that can then be started again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluorineFx.Net;
using Telvirex.TWS.GenericClass;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Models.ViewModels.Conversations;
using Xunit;

namespace ValnoVia.Tests
{
    /// <summary>
    /// The user's client in the product, joined to a room of the chat-room server.
    /// </summary>
    public class Participant : IDisposable
    {
        private readonly NetConnection connection = new NetConnection();
        public readonly List<string> Received = new List<string>();
        public bool Left;

        public Participant(string url)
        {
            // Setting Client to this lets the room server call receiveMessage and leaveRoom on
            // this object by those names.
            connection.Client = this;
            connection.Connect(url);
            connection.Call("startChat", null);
        }

        /// <summary>
        /// Callbacks arrive on a connection thread, so adding takes the lock that Got also takes;
        /// the sender is ignored.
        /// </summary>
        public void receiveMessage(string message, string sender)
        {
            lock (Received)
            {
                Received.Add(message);
            }
        }

        public void leaveRoom(string sender, string message)
        {
            Left = true;
        }

        public bool Got(Func<string, bool> test)
        {
            lock (Received)
            {
                return Received.Any(test);
            }
        }

        public bool GotRoomMessage(string from, string text)
        {
            // Each stored string is read as CRoomMessage XML, and the null check skips strings
            // that give no message.
            return Got(m => { CRoomMessage message = CUtils.XmlDeserialize<CRoomMessage>(m); return message != null && message.Lastname == from && message.Message == text; });
        }

        public void Say(string text)
        {
            CRoomMessage message = new CRoomMessage();
            message.Lastname = "Martin";
            message.Message = text;
            connection.Call("sendMessage", null, CUtils.XmlSerialize(message));
        }

        public void Dispose()
        {
            connection.Close();
        }
    }

    public class RoomsTests : SocialTestBase
    {
        /// <summary>
        /// A fresh GUID for each test keeps it in its own room, so messages left from an earlier
        /// test cannot satisfy a later one.
        /// </summary>
        private static string NewRoomUrl(out string roomId)
        {
            roomId = TestEnvironment.NewGuid();
            return "rtmp://localhost:2500/TWS_VideoChat/CConfRoom/" + roomId;
        }

        /// <summary>
        /// The room server takes a join on a thread of its own.
        /// </summary>
        private static void WaitForTheJoin()
        {
            // A fixed pause, because no event tells the test that the join is done.
            System.Threading.Thread.Sleep(300);
        }

        private static bool Holds(Buddy ann, string text, int count = 1)
        {
            lock (ann.Messages)
            {
                // The count must equal count exactly, so a duplicated relay fails as well as a
                // missing one; the lock pairs with Buddy's OnMessage handler.
                return ann.Messages.Count(m => m == text) == count;
            }
        }

        [Fact]
        public void BuddyMessageOpensARoomThatRelaysBothWays()
        {
            using (Buddy ann = new Buddy())
            {
                Assert.True(service.TWS_ConnectToSocialNetwork(token, null, ETWSState.ACTIVE, ""));
                Assert.True(TestEnvironment.WaitFor(() => Ann() != null));

                ann.Say("hello");
                CMessageEvent request = null;
                // The buddy's chat is recorded as a GTalkChatRequest event for the user, and its
                // Payload holds CSocialChatRequest XML whose roomUrl the participant joins.
                Assert.True(TestEnvironment.WaitFor(() => (request = CContext.Database.Queryable<CMessageEvent>().FirstOrDefault(e => e.UserGuid == user.Guid && e.Name == "GTalkChatRequest")) != null));
                using (Participant participant = new Participant(CUtils.XmlDeserialize<CSocialChatRequest>(request.Payload).roomUrl))
                {
                    // Messages relayed from the buddy carry her JID ann@localhost as Lastname.
                    Assert.True(TestEnvironment.WaitFor(() => participant.GotRoomMessage("ann@localhost", "hello")));
                    participant.Say("reply");
                    Assert.True(TestEnvironment.WaitFor(() => Holds(ann, "reply")));
                    ann.Say("second");
                    Assert.True(TestEnvironment.WaitFor(() => participant.GotRoomMessage("ann@localhost", "second")));
                }
            }
        }

        [Fact]
        public void StartSocialChatJoinsTheRoomOnce()
        {
            string roomId;
            string url = NewRoomUrl(out roomId);
            using (Buddy ann = new Buddy())
            using (Participant participant = new Participant(url))
            {
                Assert.True(service.TWS_ConnectToSocialNetwork(token, null, ETWSState.ACTIVE, ""));

                service.TWS_StartSocialChat(token, roomId, url, "ann@localhost");
                // Starting the same room twice must still relay each message only once.
                service.TWS_StartSocialChat(token, roomId, url, "ann@localhost");
                WaitForTheJoin();
                participant.Say("to ann");

                Assert.True(TestEnvironment.WaitFor(() => Holds(ann, "to ann")));
                // The extra half second gives a second relay time to arrive before the count is
                // checked again.
                System.Threading.Thread.Sleep(500);
                Assert.True(Holds(ann, "to ann"));
            }
        }

        [Fact]
        public void StopSocialChatLeavesTheRoom()
        {
            string roomId;
            string url = NewRoomUrl(out roomId);
            using (Buddy ann = new Buddy())
            using (Participant participant = new Participant(url))
            {
                Assert.True(service.TWS_ConnectToSocialNetwork(token, null, ETWSState.ACTIVE, ""));
                service.TWS_StartSocialChat(token, roomId, url, "ann@localhost");

                service.TWS_StopSocialChat(token, roomId);

                // Stopping reaches the participant as a leaveRoom call plus a message starting
                // with DISCONNECTED; a later start with the same room id must join again.
                Assert.True(TestEnvironment.WaitFor(() => participant.Left && participant.Got(m => m.StartsWith("DISCONNECTED"))));
                service.TWS_StartSocialChat(token, roomId, url, "ann@localhost");
                WaitForTheJoin();
                participant.Say("again");
                Assert.True(TestEnvironment.WaitFor(() => Holds(ann, "again")));
            }
        }
    }
}
