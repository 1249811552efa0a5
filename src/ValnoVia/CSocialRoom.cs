/*
 * Links a contact on a social chat network to RTMP chat rooms through FluorineFx. CSocialContact
 * keeps its rooms by id. When it sends a message, it reuses the connected room for that address or
 * builds a new one, connects it on a worker thread and announces it through the toolkit event
 * service. It then sends the message as serialized CRoomMessage XML. Text coming back from the
 * server reaches CSocialRoom.receiveMessage, is split, deserialized and passed to the contact's
 * SendMessageToSocialContact. A room leaves the dictionary through its onRoomDisconnected callback
 * when it closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FluorineFx;
using FluorineFx.Messaging.Api.Service;
using FluorineFx.Net;
using System.Xml.Serialization;
using TWS_Models.ViewModels.Conversations;
using TWS_Logger;
using TWS_Database;
using TWS_Context;
using TWS_Constants;
using TWS_ToolkitWebSvc;

namespace ValnoVia
{
    /*------------------------------------------*/
    public class CSocialRoom : IPendingServiceCallback
    {
        /// <summary>
        /// Null until RtmpConnect runs, so IsConnected and RtmpDisconnect need RtmpConnect to have
        /// been called first.
        /// </summary>
        NetConnection netConnection;
        string idRoom;
        string rtmpUrl;
        /// <summary>
        /// The contact address this room talks to; getRoomByEmail finds rooms by it, and
        /// receiveMessage uses it to skip messages that originated here.
        /// </summary>
        public string eJid;

        CSocialContact socialContact;

        /// <summary>
        /// Set by ConnectHandler once startChat has been issued. As an AutoResetEvent it releases
        /// one waiter and then resets.
        /// </summary>
        public AutoResetEvent waitForConnection;

        public bool IsConnected
        {
            get
            {
                return netConnection.Connected;
            }
        }

        /// <summary>
        /// Called with the room id after the connection closes; CSocialContact points it at its own
        /// onRoomDisconnected so the room is removed from its dictionary.
        /// </summary>
        public onRoomDisconnectedEvent onRoomDisconnected;


        public CSocialRoom(string id, string url, string email, CSocialContact contact)
        {
            idRoom = id;
            rtmpUrl = url;
            eJid = email;
            socialContact = contact;

            waitForConnection = new AutoResetEvent(false);
        }

        public void RtmpConnect()
        {
            try
            {
                netConnection = new NetConnection();
                netConnection.ObjectEncoding = ObjectEncoding.AMF0;
                // The handler and Client are set before Connect so the connect notification and
                // the server's calls (receiveMessage, leaveRoom) reach this object.
                netConnection.OnConnect += new ConnectHandler(ConnectHandler);
                netConnection.Client = this;

                netConnection.Connect(rtmpUrl);

            }
            catch (System.Exception e)
            {
                CLogger.Error(e);
            }
        }
        public void RtmpDisconnect()
        {
            try
            {
                // Sends the close notice while still connected, because send drops anything once
                // the connection is down.
                send("DISCONNECTED", "INFOS");
                netConnection.Close();
                // Raised after Close. If Close throws, the callback is skipped and the exception
                // is only logged.
                if (onRoomDisconnected != null)
                    onRoomDisconnected(idRoom);
            }
            catch (System.Exception e)
            {
                CLogger.Error(e);
            }
        }

        private void ConnectHandler(object sender, EventArgs e)
        {
            try
            {
                // Set only runs after the startChat call returns. If Call throws, the event is
                // never set and a waiter gives up on its timeout.
                netConnection.Call("startChat", this);
                if (waitForConnection != null)
                    waitForConnection.Set();
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
            }
        }

        public void send(string message, string type)
        {
            try
            {
                // Messages are dropped without error when there is no connection or it has closed.
                if (netConnection != null && netConnection.Connected)
                {
                    netConnection.Call("sendMessage", this, message + "\r\n");
                }
            }
            catch (System.Exception e)
            {
                CLogger.Error(e);
            }
        }

        /// <summary>
        /// Replies to calls made on the connection are ignored.
        /// </summary>
        public void ResultReceived(IPendingServiceCall call)
        {
        }

        public void receiveMessage(string mess, string mess2)
        {
            try
            {
                // One call can carry several messages separated by NUL characters. For example,
                // "A\0B\0" splits into "A", "B" and an empty string, and only the first two are
                // processed.
                string[] msg = mess.Split('\0');

                foreach (string msgStr in msg)
                {
                    if (string.IsNullOrEmpty(msgStr)) continue;

                    // A piece that fails to deserialize comes back null (the failure is logged by
                    // CUtils), so it is skipped and the rest of the batch still runs.
                    CRoomMessage roomMessage = CUtils.XmlDeserialize<CRoomMessage>(msgStr);

                    if (roomMessage != null)
                    {
                        // SendMessageToContact stamps outgoing messages with this room's address
                        // in Lastname, so only messages from the other side are forwarded to the
                        // contact.
                        if (roomMessage.Lastname != eJid)
                        {
                            socialContact.SendMessageToSocialContact(eJid, roomMessage.Message);
                        }

                        // Checked after forwarding, so a DISCONNECTED message from the other side
                        // is also passed to the contact before the room closes.
                        if (roomMessage.Message == "DISCONNECTED")
                        {
                            RtmpDisconnect();
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                CLogger.Error(e);
            }
        }

        /// <summary>
        /// Called by the server over the connection; both arguments are ignored and the room closes
        /// as in RtmpDisconnect.
        /// </summary>
        public void leaveRoom(string guid, string mess)
        {
            RtmpDisconnect();
        }
    }

    /// <summary>
    /// Base for a user's session on one social network. Connect, Disconnect,
    /// SendMessageToSocialContact and SetSocialPresence are empty here and are overridden by
    /// network classes such as CGTalkContact.
    /// </summary>
    public class CSocialContact
    {
        /// <summary>
        /// Session token passed with the chat request event in SendMessageToContact.
        /// </summary>
        public string tokenGuid;

        public CContact me;
        public CCollaborationInfos cInfo;
        /// <summary>
        /// UpdateContactDirectory indexes this by each contact's DirectoryInfos.ExternalKey, and
        /// getGTalContactByEmail looks it up by address, so keys and ExternalKey must match.
        /// </summary>
        public Dictionary<string, CContact> contactItems;

        public ETWSState currentState;
        public string currentStatus;

        /// <summary>
        /// ValnoVia waits up to 15 seconds on this after Connect and then reads connected; setting
        /// both is up to the subclass.
        /// </summary>
        public AutoResetEvent waitEvent;
        public bool connected;

        /// <summary>
        /// Directory id, lower-cased, that scopes this network's contacts in the contact store.
        /// </summary>
        public static string GOOGLETALKDIRECTORY = "b61ec47d-b566-4820-bca0-383d02446de1".ToLower();
        /// <summary>
        /// Rooms keyed by room id. It is added to and removed from on several threads' paths
        /// without a lock.
        /// </summary>
        public Dictionary<string, CSocialRoom> rooms;

        public virtual void Connect(ETWSState state, string status)
        {
        }
        public virtual void Disconnect()
        {
        }

        public CSocialContact()
        {
            waitEvent = new AutoResetEvent(false);
            rooms = new Dictionary<string, CSocialRoom>();
        }

        /// <summary>
        /// Syncs contactItems into the stored directory. Each current contact is saved; one that
        /// already exists first takes the stored Guid and Presences, so the save updates that
        /// record. Afterwards, any stored contact whose UpdatedOn is earlier than the time taken at
        /// the start is deleted, so removal depends on Save stamping UpdatedOn for the contacts
        /// just saved.
        /// </summary>
        public void UpdateContactDirectory()
        {
            CLogger.Info("Google Talk UpdateContactDirectory");

            CContact[] oldArray = CContext.Controllers.Contacts.GetByDirectory(me.Guid, GOOGLETALKDIRECTORY);
            Dictionary<string, CContact> idUpdatedItems = new Dictionary<string, CContact>();

            // Captured before any save so contacts saved in this run are newer than it.
            DateTime updateDate = DateTime.UtcNow;

            if (oldArray != null)
            {
                foreach (CContact cn in oldArray)
                {
                    // Stored contacts sharing an ExternalKey keep only the first one found.
                    if (!idUpdatedItems.ContainsKey(cn.DirectoryInfos.ExternalKey))
                    {
                        idUpdatedItems.Add(cn.DirectoryInfos.ExternalKey, cn);
                    }
                }
            }

            if (contactItems != null)
            {
                foreach (CContact contact in contactItems.Values)
                {
                    if (!idUpdatedItems.ContainsKey(contact.DirectoryInfos.ExternalKey))//contact dont exists save=false
                    {
                        CContext.Controllers.Contacts.Save(contactItems[contact.DirectoryInfos.ExternalKey], false);
                        contact.Company = null;
                    }
                    else
                    {
                        // Reusing the stored Guid makes the following Save update the existing
                        // record rather than add another.
                        contactItems[contact.DirectoryInfos.ExternalKey].Guid = idUpdatedItems[contact.DirectoryInfos.ExternalKey].Guid;

                        contactItems[contact.DirectoryInfos.ExternalKey].Presences = idUpdatedItems[contact.DirectoryInfos.ExternalKey].Presences;

                        CContext.Controllers.Contacts.Save(contactItems[contact.DirectoryInfos.ExternalKey], false);

                    }
                }
            }

            // Re-reads the directory after the saves so UpdatedOn reflects this run.
            string[] deletedContacts = CContext.Controllers.Contacts.GetByDirectory(me.Guid, GOOGLETALKDIRECTORY).Where(cn => cn.UpdatedOn < updateDate).Select(d => d.Guid).ToArray();
            CContext.Controllers.Contacts.Delete(deletedContacts, false);

            CContext.Controllers.Contacts.IndexDirectory(GOOGLETALKDIRECTORY);
        }

        /// <summary>
        /// Finds the room for an address, keeping the last match. A room that is no longer
        /// connected is closed and removed and null is returned, so the caller opens a new one.
        /// </summary>
        private CSocialRoom getRoomByEmail(string email)
        {

            CSocialRoom foundroom = null;
            string foundKey = null;

            foreach (KeyValuePair<string, CSocialRoom> room in rooms)
            {
                if (room.Value.eJid == email)
                {
                    foundroom = room.Value;
                    foundKey = room.Key;

                }
            }

            if (foundroom != null && !foundroom.IsConnected)
            {
                foundroom.RtmpDisconnect();
                rooms.Remove(foundKey);
                foundroom = null;
            }

            return foundroom;
        }


        /// <summary>
        /// Returns null for an address not in contactItems.
        /// </summary>
        private CContact getGTalContactByEmail(string email)
        {
            CContact toRet = null;

            if (contactItems.ContainsKey(email))
            {
                toRet = contactItems[email];

            }

            return toRet;
        }

        /// <summary>
        /// Sends one message to a known contact; an address missing from contactItems is ignored.
        /// </summary>
        public void SendMessageToContact(string email, string mess)
        {
            try
            {
                CContact gotalkContact = getGTalContactByEmail(email);

                if (gotalkContact == null)
                {
                    return;
                }

                // A room that has dropped its connection is closed and discarded here, which sends
                // the code into the new-room branch.
                CSocialRoom room = getRoomByEmail(email);

                if (room != null)
                {
                    CRoomMessage roomMessage = new CRoomMessage();
                    roomMessage.Lastname = email;
                    roomMessage.DisplayName = gotalkContact.Lastname;
                    roomMessage.Message = mess;
                    roomMessage.DateTime = DateTime.Now;
                    roomMessage.UserGuid = gotalkContact.Guid;
                    roomMessage.Type = "MESSAGE";

                    room.send(CUtils.XmlSerialize<CRoomMessage>(roomMessage), "");
                }
                else
                {
                    // The new room's id is also the last segment of its URL on the local RTMP
                    // server.
                    string strUuid = Guid.NewGuid().ToString();
                    string chatUrlDestination = "rtmp://localhost:2500/TWS_VideoChat/CConfRoom/" + strUuid;

                    Telvirex.TWS.GenericClass.CSocialChatRequest chatRequest =
                        new Telvirex.TWS.GenericClass.CSocialChatRequest(strUuid, chatUrlDestination, gotalkContact.Guid);
                    string strRequestXml = CUtils.XmlSerialize<Telvirex.TWS.GenericClass.CSocialChatRequest>(chatRequest);

                    // The room is registered before connecting so a disconnect during setup can
                    // still find and remove it.
                    room = new CSocialRoom(strUuid, chatUrlDestination, email, this);
                    room.onRoomDisconnected = new onRoomDisconnectedEvent(onRoomDisconnected);

                    rooms.Add(strUuid, room);

                    // Connects on a separate thread and waits at most 5000 ms for ConnectHandler's
                    // signal. On timeout the method carries on, and send drops the message if the
                    // room is still unconnected.
                    Thread waitToConnect = new Thread(room.RtmpConnect);
                    waitToConnect.Start();
                    room.waitForConnection.WaitOne(5000);

                    // Announces the room's id, URL and contact Guid as a GTalkChatRequest event so
                    // the other side can join the same room.
                    TWS_ToolkitWebSvc.TWS_ToolkitWebSvc.instance.TWS_SendMessageEvent(tokenGuid, me.Guid, "GTalkChatRequest", "TWS-CAL", strRequestXml);

                    // Pauses 2000 ms after the announcement before the first message is sent.
                    Thread.Sleep(2000);

                    CRoomMessage roomMessage = new CRoomMessage();
                    roomMessage.Lastname = email;
                    roomMessage.DisplayName = gotalkContact.Lastname;
                    roomMessage.Message = mess;
                    roomMessage.DateTime = DateTime.Now;
                    roomMessage.UserGuid = gotalkContact.Guid;
                    roomMessage.Type = "MESSAGE";

                    room.send(CUtils.XmlSerialize<CRoomMessage>(roomMessage), "");

                }
            }
            catch (System.Exception e)
            {
                CLogger.Error(e);
            }
        }

        public virtual void SendMessageToSocialContact(string email, string mess)
        {
        }

        public virtual void SetSocialPresence(ETWSState state, string status)
        {
        }

        /// <summary>
        /// Joins a room opened by the other side; an id already in rooms is ignored. Unlike
        /// SendMessageToContact, it connects on the caller's thread without waiting.
        /// </summary>
        public void StartChat(string id, string url, string email)
        {
            if (!rooms.ContainsKey(id))
            {
                CSocialRoom room = new CSocialRoom(id, url, email, this);
                room.onRoomDisconnected = new onRoomDisconnectedEvent(onRoomDisconnected);

                rooms.Add(id, room);
                room.RtmpConnect();
            }
        }
        /// <summary>
        /// Does not remove the room itself; RtmpDisconnect's callback into onRoomDisconnected does
        /// that.
        /// </summary>
        public void StopChat(string id, string url)
        {
            if (rooms.ContainsKey(id))
            {
                CSocialRoom room = rooms[id];
                room.RtmpDisconnect();

            }
        }

        public void onRoomDisconnected(string roomId)
        {
            if (rooms.ContainsKey(roomId))
            {
                rooms.Remove(roomId);
            }
        }
    }
}
