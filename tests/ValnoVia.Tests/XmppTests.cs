/*
 * Tests the service's XMPP side against a real prosody server on localhost port 5299.
 * ProsodyFixture registers the accounts and starts the server once for the xmpp collection.
 * SocialTestBase gives each test a fresh user whose stored collaboration infos point at bob, and
 * Buddy logs in as ann to act as the other end. The tests connect through the service and check
 * the roster sync into contacts, concurrent connects, a refused login, presence in both directions
 * and disconnect, polling with TestEnvironment.WaitFor because every effect arrives
 * asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using agsXMPP;
using agsXMPP.protocol.client;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace ValnoVia.Tests
{
    /// <summary>
    /// A prosody child process with the repo's configuration (xmpp/), its data in a new folder,
    /// and the accounts bob (the user's) and ann (his buddy "Ann Marie de Jong").
    /// </summary>
    public class ProsodyFixture : IDisposable
    {
        private readonly Process prosody;
        /// <summary>
        /// A new temp folder for each fixture, so the registrations and server data start empty on
        /// every run.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ProsodyFixture()
        {
            Directory.CreateDirectory(folder);
            string config = Path.Combine(TestEnvironment.Root, "xmpp/prosody.cfg.lua");
            // Accounts are registered before the server starts, with the same working folder that
            // the server gets below.
            TestEnvironment.Run("prosodyctl", "--config " + config + " register bob localhost bobpass", "", folder);
            TestEnvironment.Run("prosodyctl", "--config " + config + " register ann localhost annpass", "", folder);
            ProcessStartInfo info = new ProcessStartInfo("prosody", "--config " + config);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.WorkingDirectory = folder;
            prosody = Process.Start(info);
            // Polls until a TCP connect to 5299 succeeds; the result is not asserted, so the
            // constructor returns after the default ten seconds even if the port never opens.
            TestEnvironment.WaitFor(() =>
            {
                try
                {
                    new TcpClient("localhost", 5299).Close();
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            });
        }

        public void Dispose()
        {
            // The process is waited for after the kill, so it has ended before its folder is
            // deleted.
            prosody.Kill();
            prosody.WaitForExit();
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// The buddy ann, another XMPP client, through the stand-in library.
    /// </summary>
    public class Buddy : IDisposable
    {
        public readonly XmppClientConnection Connection = new XmppClientConnection();
        public readonly List<Presence> Presences = new List<Presence>();
        public readonly List<string> Messages = new List<string>();

        public Buddy()
        {
            Connection.Server = "localhost";
            Connection.Port = 5299;
            Connection.Username = "ann";
            Connection.Password = "annpass";
            Connection.Resource = "buddy";
            // The initial presence after login makes ann available, so the server routes chat and
            // presence to this resource.
            Connection.OnLogin += sender => Connection.Send(new Presence());
            // These handlers run on the library's threads; every reader locks the same lists.
            Connection.OnPresence += (sender, pres) => { lock (Presences) Presences.Add(pres); };
            Connection.OnMessage += (sender, msg) => { lock (Messages) Messages.Add(msg.Body); };
            Connection.Open();
            // Blocks until the session has started, so a Buddy can be used as soon as it exists.
            Assert.True(TestEnvironment.WaitFor(() => Connection.XmppConnectionState == XmppConnectionState.SessionStarted));
        }

        public void Say(string text)
        {
            Message msg = new Message();
            msg.Type = MessageType.chat;
            // bob is the XMPP account of the user under test, so these messages reach the service.
            msg.To = new Jid("bob@localhost");
            msg.Body = text;
            Connection.Send(msg);
        }

        public void Dispose()
        {
            Connection.Close();
        }
    }

    /// <summary>
    /// One ProsodyFixture is created for the classes in the xmpp collection and is disposed after
    /// the last of them.
    /// </summary>
    [CollectionDefinition("xmpp")]
    public class XmppCollection : ICollectionFixture<ProsodyFixture>
    {
    }

    /// <summary>
    /// A user with a token and an EGTALK account bob on the prosody of the fixture.
    /// </summary>
    [Collection("xmpp")]
    public abstract class SocialTestBase : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh user, token and
        /// collaboration infos.
        /// </summary>
        protected readonly ValnoVia service = TestEnvironment.Service();
        protected readonly CContact user;
        protected readonly string token;

        protected SocialTestBase()
        {
            token = TestEnvironment.SeedUser(out user);
            CCollaborationInfos info = new CCollaborationInfos();
            info.UserGuid = user.Guid;
            info.ServerType = EServerType.EGTALK;
            // The server is given as host:port and points the user's EGTALK account at the
            // fixture's server.
            info.ServerName = "localhost:5299";
            info.Username = "bob";
            // Saved only in encrypted form, made by TestEnvironment.Encrypt.
            info.Password = TestEnvironment.Encrypt("bobpass", "<decryption-key>");
            CContext.Database.Save(info);
        }

        protected CContact Ann()
        {
            CContact[] contacts = CContext.Controllers.Contacts.GetByDirectory(user.Guid, CSocialContact.GOOGLETALKDIRECTORY);
            // Answers ann only when she is the only contact in the directory, so waiting for Ann()
            // != null also waits for every other contact to be removed.
            return contacts.Length == 1 && contacts[0].DirectoryInfos.ExternalKey == "ann@localhost" ? contacts[0] : null;
        }

        public void Dispose()
        {
            // Runs after every test, so the session of this test's user does not stay open.
            service.TWS_DisconnectFromSocialNetwork(token, null);
        }
    }

    public class XmppTests : SocialTestBase
    {
        [Fact]
        public void ConnectStoresTheRosterAndDeletesWhatItNoLongerHolds()
        {
            // A contact that the roster does not hold; Ann() answers only once the connect has
            // deleted it.
            CContact gone = new CContact();
            gone.DirectoryInfos = new CDirectoryInfos();
            gone.DirectoryInfos.OwnerGuid = user.Guid;
            gone.DirectoryInfos.DirectoryGuid = CSocialContact.GOOGLETALKDIRECTORY;
            gone.DirectoryInfos.ExternalKey = "gone@localhost";
            CContext.Database.Save(gone);

            Assert.True(service.TWS_ConnectToSocialNetwork(token, null, ETWSState.ACTIVE, "here"));

            Assert.True(TestEnvironment.WaitFor(() => Ann() != null));
            // The roster name Ann Marie de Jong is split at its first space into first and last
            // name.
            Assert.Equal("Ann", Ann().Firstname);
            Assert.Equal("Marie de Jong", Ann().Lastname);
        }

        [Fact]
        public void TwoConnectsAtOnceThrowNothing()
        {
            // The barrier releases both tasks together so that the two connects overlap; WaitAll
            // rethrows any exception, which is the only failure this test checks.
            Barrier barrier = new Barrier(2);
            Task[] connects = Enumerable.Range(0, 2).Select(i => Task.Run(() =>
            {
                barrier.SignalAndWait();
                service.TWS_ConnectToSocialNetwork(token, null, ETWSState.ACTIVE, "");
            })).ToArray();

            Task.WaitAll(connects);
        }

        [Fact]
        public void RefusedLoginAnswersFalse()
        {
            CCollaborationInfos info = CContext.Database.Queryable<CCollaborationInfos>().Single(i => i.UserGuid == user.Guid);
            // Overwrites the stored password with an encrypted wrong one, so the login is refused
            // and the connect answers false.
            info.Password = TestEnvironment.Encrypt("wrong", "<decryption-key>");
            CContext.Database.Save(info);

            Assert.False(service.TWS_ConnectToSocialNetwork(token, null, ETWSState.ACTIVE, ""));
        }

        [Fact]
        public void BuddyPresenceIsStoredOnTheContact()
        {
            Assert.True(service.TWS_ConnectToSocialNetwork(token, null, ETWSState.ACTIVE, ""));
            // Null until Ann exists with presences; Single needs exactly one stored presence, so a
            // duplicate entry makes it throw.
            Func<string> state = () => Ann() == null || Ann().Presences == null ? null : Ann().Presences.Single().StatusBusy;
            using (Buddy ann = new Buddy())
            {
                // dnd must be stored as BUSY and away as ABSENT, and once the buddy disconnects,
                // the state must become OFFLINE.
                foreach (KeyValuePair<ShowType, string> show in new Dictionary<ShowType, string> { { ShowType.dnd, "BUSY" }, { ShowType.away, "ABSENT" } })
                {
                    Presence presence = new Presence();
                    presence.Show = show.Key;
                    ann.Connection.Send(presence);
                    Assert.True(TestEnvironment.WaitFor(() => state() == show.Value));
                }
            }
            Assert.True(TestEnvironment.WaitFor(() => state() == "OFFLINE"));
        }

        [Fact]
        public void SetSocialPresenceReachesTheBuddy()
        {
            using (Buddy ann = new Buddy())
            {
                Assert.True(service.TWS_ConnectToSocialNetwork(token, null, ETWSState.ACTIVE, ""));

                // BUSY with its status text must reach ann as dnd carrying the same text.
                service.TWS_SetSocialPresence(token, ETWSState.BUSY, "in a meeting");

                Assert.True(TestEnvironment.WaitFor(() => { lock (ann.Presences) return ann.Presences.Any(p => p.Show == ShowType.dnd && p.Status == "in a meeting"); }));
            }
        }

        [Fact]
        public void DisconnectIsSeenByTheBuddy()
        {
            using (Buddy ann = new Buddy())
            {
                Assert.True(service.TWS_ConnectToSocialNetwork(token, null, ETWSState.ACTIVE, ""));
                // Waits until ann has seen bob online, so the unavailable presence checked below
                // is a real change.
                Assert.True(TestEnvironment.WaitFor(() => { lock (ann.Presences) return ann.Presences.Any(p => p.From.User == "bob"); }));

                service.TWS_DisconnectFromSocialNetwork(token, null);
                // A second disconnect must not throw; the base Dispose disconnects once more.
                service.TWS_DisconnectFromSocialNetwork(token, null);

                Assert.True(TestEnvironment.WaitFor(() => { lock (ann.Presences) return ann.Presences.Last(p => p.From.User == "bob").Type == PresenceType.unavailable; }));
            }
        }
    }
}
