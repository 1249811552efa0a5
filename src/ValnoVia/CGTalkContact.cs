/*
 * Connects one user's account to an XMPP server through agsXMPP, turns their roster into CContact
 * records, and relays presence and chat messages between that server and the rest of the
 * application. The constructor builds the Jid, the collections and every event subscription but
 * does not connect. Connect configures and opens the connection, after which the library's events
 * drive the rest of the work. Roster items accumulate in rosterItems and contactItems until the
 * roster ends, when UpdateContactDirectory runs. Presence is matched to stored contacts, and
 * incoming messages are handed to SendMessageToContact. Session start or an authentication error
 * sets connected and signals waitEvent for whoever is waiting on the outcome of Connect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using agsXMPP;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.disco;
using TWS_Logger;
using TWS_Constants;
using TWS_Database;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Net.Security;
using agsXMPP.Xml.Dom;
using TWS_Context;

namespace ValnoVia
{
    /// <summary>
    /// Google Talk flavour of CSocialContact: it overrides Connect, Disconnect, SetSocialPresence
    /// and SendMessageToSocialContact, and fills the inherited contactItems, connected and
    /// waitEvent from XMPP callbacks.
    /// </summary>
    public class CGTalkContact : CSocialContact
    {
        #region Attributes

        /// <summary>
        /// Created once in the constructor and reused, with Connect setting server, credentials and
        /// options on it before each Open.
        /// </summary>
        private XmppClientConnection XmppCon = null;
        /// <summary>
        /// Built in the constructor from cInfo. Its Server part may carry a ":port" suffix that
        /// Connect splits off, and it also labels console output.
        /// </summary>
        private Jid jid = null;
        private DiscoManager discoManager = null;
        /// <summary>
        /// Raw roster items in arrival order. Adding does not check for duplicates, so the same JID
        /// sent twice yields two entries until a remove item clears them all.
        /// </summary>
        private List<agsXMPP.protocol.iq.roster.RosterItem> rosterItems = null;
        /// <summary>
        /// Static, so roster-end directory updates and presence handling are serialized across
        /// every instance in the process, not just within one connection.
        /// </summary>
        private static object locker = new object();

        #endregion

        #region Constructors and destructors

        /// <summary>
        /// Handlers are attached here, before any Open call, so no roster, presence or state event
        /// from the first connection is missed.
        /// </summary>
        public CGTalkContact(string _tokenGuid, CContact _me, CCollaborationInfos _cInfo) : base()
        {
            CLogger.Info("Init XMPP Contact");
            tokenGuid = _tokenGuid;
            me = _me;
            cInfo = _cInfo;

            // Update Google Talk directory
            CDirectory directory = CContext.Database.Queryable<CDirectory>().FirstOrDefault(u => u.ServerType == EDirectoryServerType.GOOGLE_TALK);
            // When no Google Talk directory exists, the static GOOGLETALKDIRECTORY keeps whatever
            // value it already had. Because it is static, the last constructed instance sets it
            // for all of them.
            if (directory != null)
            {
                CSocialContact.GOOGLETALKDIRECTORY = directory.Guid;
                CLogger.Info("XMPP directory ok");
            }

            // Connect to XMPP Server
            if (string.IsNullOrEmpty(cInfo.ServerName))
            {
                jid = new Jid(cInfo.Username);
            }
            else
            {
                // With a ServerName the JID becomes Username@ServerName/tws. ServerName may
                // include a port, such as "host:5223", which Connect later separates.
                jid = new Jid(cInfo.Username, cInfo.ServerName, "tws");
            }

            XmppCon = new XmppClientConnection();
            contactItems = new Dictionary<string, CContact>();
            rosterItems = new List<agsXMPP.protocol.iq.roster.RosterItem>();

            XmppCon.SocketConnectionType = agsXMPP.net.SocketConnectionType.Direct;

            XmppCon.OnReadXml += XmppCon_OnReadXml;
            XmppCon.OnWriteXml += XmppCon_OnWriteXml;

            XmppCon.OnRosterStart += new ObjectHandler(XmppCon_OnRosterStart);
            XmppCon.OnRosterEnd += new ObjectHandler(XmppCon_OnRosterEnd);
            XmppCon.OnRosterItem += new XmppClientConnection.RosterHandler(XmppCon_OnRosterItem);

            XmppCon.OnAgentStart += new ObjectHandler(XmppCon_OnAgentStart);
            XmppCon.OnAgentEnd += new ObjectHandler(XmppCon_OnAgentEnd);
            XmppCon.OnAgentItem += new XmppClientConnection.AgentHandler(XmppCon_OnAgentItem);

            XmppCon.OnLogin += new ObjectHandler(XmppCon_OnLogin);
            XmppCon.OnClose += new ObjectHandler(XmppCon_OnClose);
            XmppCon.OnError += new ErrorHandler(XmppCon_OnError);

            XmppCon.OnPresence += new agsXMPP.protocol.client.PresenceHandler(XmppCon_OnPresence);
            XmppCon.OnMessage += new agsXMPP.protocol.client.MessageHandler(XmppCon_OnMessage);
            XmppCon.OnIq += new agsXMPP.protocol.client.IqHandler(XmppCon_OnIq);
            XmppCon.OnAuthError += new XmppElementHandler(XmppCon_OnAuthError);

            XmppCon.OnSocketError += new ErrorHandler(XmppCon_OnSocketError);
            XmppCon.OnStreamError += new XmppElementHandler(XmppCon_OnStreamError);

            XmppCon.OnReadSocketData += new agsXMPP.net.BaseSocket.OnSocketDataHandler(ClientSocket_OnReceive);
            XmppCon.OnWriteSocketData += new agsXMPP.net.BaseSocket.OnSocketDataHandler(ClientSocket_OnSend);
            // Certificate checks during the TLS handshake go through
            // ClientSocket_OnValidateCertificate.
            XmppCon.ClientSocket.OnValidateCertificate += new RemoteCertificateValidationCallback(ClientSocket_OnValidateCertificate);

            XmppCon.OnXmppConnectionStateChanged += new XmppConnectionStateHandler(XmppCon_OnXmppConnectionStateChanged);
            XmppCon.OnSaslStart += new agsXMPP.sasl.SaslEventHandler(XmppCon_OnSaslStart);

            discoManager = new DiscoManager(XmppCon);

            CLogger.Info("XMPP init finished");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Stores state and status first because XmppCon_OnLogin reads them back to publish the
        /// initial presence once login succeeds.
        /// </summary>
        override public void Connect(ETWSState state, string status)
        {
            CLogger.Info("XMPP connecting");

            currentState = state;
            currentStatus = status;

            // Example: a server part of "talk.example.com:5223" sets Server to "talk.example.com"
            // and Port to 5223, and a part with no colon falls back to 5222. A non-numeric port
            // makes int.Parse throw before Open, and any segments after the second are ignored.
            string[] serv = jid.Server.Split(":".ToCharArray());

            if (serv.Length > 1)
            {
                XmppCon.Server = serv[0];
                XmppCon.Port = int.Parse(serv[1]);
            }
            else
            {
                XmppCon.Server = jid.Server;
                XmppCon.Port = 5222;
            }

            XmppCon.Username = jid.User;
            // The password is kept encrypted in cInfo and is only decrypted here, at the moment it
            // is handed to the connection.
            XmppCon.Password = CHelps.Uncrypt(cInfo.Password, "<decryption-key>");
            XmppCon.Resource = "tws";
            // Connects in plain text and upgrades with STARTTLS rather than using direct SSL.
            XmppCon.UseStartTLS = true;
            XmppCon.UseSSL = false;
            // Lets the library resolve the host to connect to for the account's domain through a
            // DNS SRV lookup.
            XmppCon.AutoResolveConnectServer = true;
            XmppCon.UseCompression = false;
            XmppCon.RegisterAccount = false;
            XmppCon.EnableCapabilities = true;
            XmppCon.ClientVersion = "1.0";
            XmppCon.Capabilities.Node = "http://www.tws.example/tws/caps";
            XmppCon.Open();

            CLogger.Info("Google Talk connected");
        }

        /// <summary>
        /// Any exception from Close is logged and swallowed, so callers never see a failed
        /// disconnect.
        /// </summary>
        override public void Disconnect()
        {
            try
            {
                CLogger.Info("----------------------------------------------");
                XmppCon.Close();
            }
            catch (Exception e)
            {
                CLogger.Error(e);
            }
        }

        /// <summary>
        /// State to show mapping: ACTIVE sends no show, which means plainly available. AWAY and
        /// BUSY both send dnd, OFFLINE sends away, and any other state leaves Show at its default.
        /// The presence type is never set to unavailable, so every state, OFFLINE included,
        /// publishes an available presence carrying the given status text.
        /// </summary>
        override public void SetSocialPresence(ETWSState state, string status)
        {
            CLogger.Info("----------------------------------------------");
            Presence pres = new Presence();
            switch (state)
            {
                case ETWSState.ACTIVE:
                    pres.Show = ShowType.NONE;
                    break;

                case ETWSState.AWAY:
                case ETWSState.BUSY:
                    pres.Show = ShowType.dnd;
                    break;

                case ETWSState.OFFLINE:
                    pres.Show = ShowType.away;
                    break;

                default: break;
            }
            pres.Status = status;
            XmppCon.Send(pres);
        }

        /// <summary>
        /// Registers MessageCallback in the MessageGrabber keyed by bare JID, so replies from any
        /// resource of that address reach it, then sends the text as a chat-type message.
        /// </summary>
        override public void SendMessageToSocialContact(string email, string message)
        {
            CLogger.Info("----------------------------------------------");
            // send message to xxx over google talk
            Jid fromJid = new Jid(email);
            XmppCon.MessageGrabber.Add(fromJid, new agsXMPP.Collections.BareJidComparer(), MessageCallback, null);
            Message msg = new Message();
            msg.Type = MessageType.chat;
            msg.To = fromJid;
            msg.Body = message;
            XmppCon.Send(msg);
        }

        #endregion

        #region XMPP handlers

        private void XmppCon_OnReadXml(object sender, string xml)
        {
            CLogger.Info("----------------------------------------------");
        }

        /// <summary>
        /// Echoes outgoing XML to the console, except any stanza containing the SASL namespace,
        /// which keeps the authentication exchange out of the output.
        /// </summary>
        private void XmppCon_OnWriteXml(object sender, string xml)
        {
            try
            {
                CLogger.Info("----------------------------------------------");
                if (jid != null && xml != null && !xml.Contains("urn:ietf:params:xml:ns:xmpp-sasl"))
                {
                    Console.WriteLine("sender: {0} - {1}", jid.ToString(), xml);
                }
            }
            catch (Exception e)
            {
                CLogger.Error(e);
            }
        }

        private void XmppCon_OnRosterStart(object sender)
        {
            CLogger.Info("----------------------------------------------");
        }

        /// <summary>
        /// Fires after the last roster item, so UpdateContactDirectory sees the complete
        /// contactItems. The shared lock keeps it from running alongside presence handling.
        /// </summary>
        private void XmppCon_OnRosterEnd(object sender)
        {
            CLogger.Info("----------------------------------------------");
            lock (locker)
            {
                UpdateContactDirectory();
            }
        }

        /// <summary>
        /// Builds one CContact per roster item, keyed by bare JID and owned by me, in the Google
        /// Talk directory. Items whose subscription is remove delete the JID instead.
        /// </summary>
        private void XmppCon_OnRosterItem(object sender, agsXMPP.protocol.iq.roster.RosterItem item)
        {
            CLogger.Info("XmppCon_OnRosterItem new contact: {0} - {1}", item.Name, item.Jid.Bare);
            // Items with a "remove" subscription are taken out of rosterItems and contactItems
            // instead of being turned into contacts.
            if (item.Subscription != agsXMPP.protocol.iq.roster.SubscriptionType.remove)
            {
                rosterItems.Add(item);
                CLogger.Info("XmppCon_OnRosterItem: {0} - {1}", jid.ToString(), item.Jid.ToString());

                CContact contact = new CContact();
                contact.DomainGuid = me.DomainGuid;
                contact.DirectoryInfos = new CDirectoryInfos();
                contact.DirectoryInfos.DirectoryGuid = CSocialContact.GOOGLETALKDIRECTORY;
                contact.DirectoryInfos.ExternalKey = item.Jid.Bare;
                contact.DirectoryInfos.OwnerGuid = me.Guid;
                
                if (!string.IsNullOrWhiteSpace(item.Name))
                {
                    // Multi-word names split at the first space. "Jean Paul Martin" gives
                    // Firstname "Jean", and the loop builds Lastname "Paul " then "Paul Martin",
                    // adding a space between words but not after the last one.
                    string[] words = item.Name.Split(" ".ToArray());
                    if (words.Length > 1)
                    {
                        contact.Firstname = words[0];
                        for (int i = 1; i < words.Length; i++)
                        {
                            contact.Lastname = (i > 1 ? contact.Lastname : string.Empty) + words[i];
                            if(i < (words.Length-1))
                            {
                                contact.Lastname += " ";
                            }
                        }
                    }
                    else
                    {
                        contact.Firstname = item.Name; 
                        // A one-word roster name uses the contact's server as the last name.
                        contact.Lastname = item.Jid.Server; 
                    }
                }
                else
                {
                    contact.Firstname = item.Jid.User; 
                    contact.Lastname = item.Jid.Server; 
                }

                // A new lowercase GUID is generated for every roster item and used for both Guid
                // and PersonGuid, so a JID received twice gets two different identities.
                contact.PersonGuid = contact.Guid = Guid.NewGuid().ToString().ToLower();
                contact.Customs = new List<CContactInfo>();

                // External user infos
                CExternalUserInfos externalUserInfos = new CExternalUserInfos();
                externalUserInfos.Type = EDirectoryServerType.GOOGLE_TALK;
                externalUserInfos.Username = item.Jid.Bare;
                contact.ExternalUserInfos.Add(externalUserInfos);

                // Only the first contact built for a bare JID is stored. Later items for the same
                // JID are built and discarded, though rosterItems still grows.
                if(!contactItems.ContainsKey(item.Jid.Bare))
                {
                    contactItems.Add(item.Jid.Bare, contact);
                }

                contact.Phones = new List<CContactInfo>();

                // The JID is also exposed as a SOCIAL entry under key "Jid0", with the bare JID as
                // both display and raw value.
                CContactInfo phone = new CContactInfo();
                phone.Type = EContactInfoType.SOCIAL;
                phone.Key = "Jid0";
                phone.Label = "[Jid]";
                phone.Value = item.Jid.Bare;
                phone.RawValue = item.Jid.Bare;
                contact.Phones.Add(phone);
            }
            else
            {
                // Removes every entry for the bare JID from both collections, whatever resource
                // the earlier items carried.
                rosterItems.RemoveAll(r => r.Jid.Bare == item.Jid.Bare);
                contactItems.Remove(item.Jid.Bare);
            }
        }

        private void XmppCon_OnAgentStart(object sender)
        {
            CLogger.Info("----------------------------------------------");
        }

        private void XmppCon_OnAgentEnd(object sender)
        {
            CLogger.Info("----------------------------------------------");
        }

        private void XmppCon_OnAgentItem(object sender, agsXMPP.protocol.iq.agent.Agent agent)
        {
            CLogger.Info("----------------------------------------------");
        }

        /// <summary>
        /// Re-applies the state and status that Connect saved, since presence can only be sent once
        /// the session exists.
        /// </summary>
        private void XmppCon_OnLogin(object sender)
        {
            CLogger.Info("----------------------------------------------");
            CLogger.Info("connexion réussi a gtalk");
            SetSocialPresence(currentState, currentStatus);
        }

        /// <summary>
        /// On authentication failure, closes the connection unless it is already closed, marks it
        /// as not connected and releases anyone waiting on waitEvent, so they observe the failure
        /// instead of blocking.
        /// </summary>
        private void XmppCon_OnAuthError(object sender, Element e)
        {
            CLogger.Info("----------------------------------------------");
            if (XmppCon.XmppConnectionState != agsXMPP.XmppConnectionState.Disconnected)
                XmppCon.Close();
            
            CLogger.Info("Impossible de se connecter a gtalk");
            connected = false;
            waitEvent.Set();
        }

        /// <summary>
        /// Subscription requests and their answers are ignored. Other presences are mapped as
        /// follows: unavailable gives OFFLINE, no show or chat gives ONLINE, dnd or xa gives BUSY
        /// and away gives ABSENT. Any other show value forwards a SPEAK presence with no StatusBusy
        /// and no summary. Errors are printed to the console and not rethrown.
        /// </summary>
        private void XmppCon_OnPresence(object sender, agsXMPP.protocol.client.Presence pres)
        {
            CLogger.Info("----------------------------------------------");
            lock (locker)
            {
                if (pres.Type != agsXMPP.protocol.client.PresenceType.subscribe &&
                    pres.Type != agsXMPP.protocol.client.PresenceType.subscribed &&
                    pres.Type != agsXMPP.protocol.client.PresenceType.unsubscribe &&
                    pres.Type != agsXMPP.protocol.client.PresenceType.unsubscribed)
                {
                    try
                    {
                        CPresenceInfo pi = new CPresenceInfo();
                        pi.Type = EPresenceType.SPEAK;

                        // Matches on bare JID, owner and Google Talk directory, the same keys
                        // written at 243-245. A presence from a JID with no stored contact is
                        // therefore dropped without effect.
                        CContact contact = CContext.Database.Queryable<CContact>().Where(c => c.DirectoryInfos.ExternalKey == pres.From.Bare && c.DirectoryInfos.OwnerGuid == this.me.Guid && c.DirectoryInfos.DirectoryGuid == CSocialContact.GOOGLETALKDIRECTORY).FirstOrDefault();
                        if( contact != null )
                        {
                            if (pres.Type == agsXMPP.protocol.client.PresenceType.unavailable)
                            {
                                pi.Type = EPresenceType.SPEAK;
                                pi.Summary = pres.Status; 
                                pi.StatusBusy = "OFFLINE";
                            }
                            else
                            {
                                // busy status
                                switch (pres.Show)
                                {
                                    case ShowType.NONE:
                                        pi.Type = EPresenceType.SPEAK;
                                        pi.Summary = pres.Status;
                                        pi.StatusBusy = "ONLINE";
                                        break;

                                    case ShowType.dnd:
                                    case ShowType.xa:
                                        pi.Type = EPresenceType.SPEAK;
                                        pi.Summary = pres.Status;
                                        pi.StatusBusy = "BUSY"; 
                                        break;

                                    case ShowType.chat:
                                        pi.Type = EPresenceType.SPEAK;
                                        pi.Summary = pres.Status;
                                        pi.StatusBusy = "ONLINE";
                                        break;

                                    case ShowType.away:
                                        pi.Type = EPresenceType.SPEAK;
                                        pi.Summary = pres.Status;
                                        pi.StatusBusy = "ABSENT"; 
                                        break;

                                    default:
                                        break;
                                }
                            }

                            CContext.Controllers.Contacts.SetPresence(contact.Guid, pi, false);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }    
        }

        private void XmppCon_OnIq(object sender, agsXMPP.protocol.client.IQ iq)
        {
            CLogger.Info("----------------------------------------------");
            if (iq != null)
            {
                Console.WriteLine("OnIq : {0}", iq.ToString());
            }
        }
        
        /// <summary>
        /// Error messages and messages without a body are ignored. Everything else is forwarded
        /// with the sender's bare JID, so all resources of one account map to the same contact.
        /// </summary>
        private void XmppCon_OnMessage(object sender, agsXMPP.protocol.client.Message msg)
        {
            CLogger.Info("----------------------------------------------");
            if (msg.Type == MessageType.error)
                return;

            if (msg.Body != null)
            {
                SendMessageToContact(msg.From.Bare, msg.Body);    
            }
        }

        private void XmppCon_OnClose(object sender)
        {
            CLogger.Info("----------------------------------------------");
        }

        private void XmppCon_OnError(object sender, Exception ex)
        {
            CLogger.Info("----------------------------------------------");
        }

        /// <summary>
        /// Accepts the server certificate only when the platform reports no SSL policy errors.
        /// Otherwise the TLS handshake fails.
        /// </summary>
        private bool ClientSocket_OnValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            CLogger.Info("----------------------------------------------");
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        private void ClientSocket_OnReceive(object sender, byte[] data, int count)
        {
            try
            {
                CLogger.Info("----------------------------------------------");
            }
            catch (Exception e)
            {
                CLogger.Error(e);
            }
        }

        private void ClientSocket_OnSend(object sender, byte[] data, int count)
        {
            CLogger.Info("----------------------------------------------");
        }

        /// <summary>
        /// Reaching SessionStarted is the success signal. It sets connected and wakes the waiter on
        /// waitEvent, which is the counterpart of the failure path in XmppCon_OnAuthError.
        /// </summary>
        private void XmppCon_OnXmppConnectionStateChanged(object sender, agsXMPP.XmppConnectionState state)
        {
            try
            {
                CLogger.Info("----------------------------------------------");
                CLogger.Info("STATE : " + state.ToString());
                Console.WriteLine("OnXmppConnectionStateChanged: " + state.ToString());
                if (state == agsXMPP.XmppConnectionState.SessionStarted)
                {
                    connected = true;
                    waitEvent.Set();
                }
            }
            catch (Exception e)
            {
                CLogger.Error(e);
            }
        }

        private void XmppCon_OnStreamError(object sender, agsXMPP.Xml.Dom.Element e)
        {
            CLogger.Info("----------------------------------------------");
        }

        private void XmppCon_OnSocketError(object sender, Exception ex)
        {
            CLogger.Error(ex);
        }

        private void XmppCon_OnSaslStart(object sender, agsXMPP.sasl.SaslEventArgs args)
        {
            CLogger.Info("----------------------------------------------");
        }


        /// <summary>
        /// Receives replies caught by the grabber registered in SendMessageToSocialContact and
        /// prints those that have a body to the console.
        /// </summary>
        private void MessageCallback(object sender, agsXMPP.protocol.client.Message msg, object data)
        {
            CLogger.Info("----------------------------------------------");
            if (msg.Body != null)
            {
                Console.WriteLine("OnMessage receive: {0} - {1}", jid.ToString(), msg.Body);
            }
        }

        private void OnDiscoInfoResult(object sender, agsXMPP.protocol.client.IQ iq, object data)
        {
            CLogger.Info("----------------------------------------------");
            // Proceeds only for a result IQ whose query is a disco#info payload. Any other type or
            // query is ignored.
            if ((iq.Type == IqType.result) && (iq.Query is agsXMPP.protocol.iq.disco.DiscoInfo))
            {
                agsXMPP.protocol.iq.disco.DiscoInfo info = iq.Query as agsXMPP.protocol.iq.disco.DiscoInfo;
            }
        }

        #endregion
    }
}
