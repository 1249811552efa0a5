// Stand-in for agsXMPP's XmppClientConnection: a small XMPP client (RFC 6120/6121) over plain TCP to
// Server:Port: stream, SASL PLAIN, resource bind and session, the roster fetched after login,
// presence, messages and iq. No TLS: the server used here offers none, so UseStartTLS, UseSSL and
// the other options are plain properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.roster;
using agsXMPP.Xml.Dom;

namespace agsXMPP.net
{
    /// <summary>
    /// Only Direct exists in this stub, while agsXMPP also has HTTP polling and BOSH connection
    /// types.
    /// </summary>
    public enum SocketConnectionType
    {
        Direct
    }

    public class BaseSocket
    {
        public delegate void OnSocketDataHandler(object sender, byte[] data, int count);
    }

    public class ClientSocket : BaseSocket
    {
        public event RemoteCertificateValidationCallback OnValidateCertificate;
    }
}

namespace agsXMPP
{
    public class Capabilities
    {
        public string Node { get; set; }
    }

    public class MessageGrabber
    {
        private readonly List<Tuple<Jid, IComparer, MessageCB, object>> grabs = new List<Tuple<Jid, IComparer, MessageCB, object>>();

        public void Add(Jid jid, IComparer comparer, MessageCB cb, object data)
        {
            lock (grabs)
            {
                grabs.Add(Tuple.Create(jid, comparer, cb, data));
            }
        }

        internal void Handle(object sender, Message msg)
        {
            List<Tuple<Jid, IComparer, MessageCB, object>> matching;
            lock (grabs)
            {
                matching = grabs.Where(g => g.Item2.Compare(g.Item1, msg.From) == 0).ToList();
            }
            foreach (Tuple<Jid, IComparer, MessageCB, object> grab in matching)
            {
                grab.Item3(sender, msg, grab.Item4);
            }
        }
    }

    public class XmppClientConnection
    {
        private const string Sasl = "urn:ietf:params:xml:ns:xmpp-sasl";
        private TcpClient tcpClient;
        private Stream stream;
        private StreamReader reader;
        private int depth;
        private bool closing;

        public delegate void RosterHandler(object sender, RosterItem item);
        public delegate void AgentHandler(object sender, agsXMPP.protocol.iq.agent.Agent agent);

        public event XmlHandler OnReadXml;
        public event XmlHandler OnWriteXml;
        public event ObjectHandler OnRosterStart;
        public event ObjectHandler OnRosterEnd;
        public event RosterHandler OnRosterItem;
        public event ObjectHandler OnAgentStart;
        public event ObjectHandler OnAgentEnd;
        public event AgentHandler OnAgentItem;
        public event ObjectHandler OnLogin;
        public event ObjectHandler OnClose;
        public event ErrorHandler OnError;
        public event PresenceHandler OnPresence;
        public event MessageHandler OnMessage;
        public event IqHandler OnIq;
        public event XmppElementHandler OnAuthError;
        public event ErrorHandler OnSocketError;
        public event XmppElementHandler OnStreamError;
        public event agsXMPP.net.BaseSocket.OnSocketDataHandler OnReadSocketData;
        public event agsXMPP.net.BaseSocket.OnSocketDataHandler OnWriteSocketData;
        public event XmppConnectionStateHandler OnXmppConnectionStateChanged;
        public event agsXMPP.sasl.SaslEventHandler OnSaslStart;

        public XmppClientConnection()
        {
            ClientSocket = new agsXMPP.net.ClientSocket();
            Capabilities = new Capabilities();
            MessageGrabber = new MessageGrabber();
            Port = 5222;
        }

        public agsXMPP.net.SocketConnectionType SocketConnectionType { get; set; }
        public agsXMPP.net.ClientSocket ClientSocket { get; private set; }
        public Capabilities Capabilities { get; private set; }
        public MessageGrabber MessageGrabber { get; private set; }
        public XmppConnectionState XmppConnectionState { get; private set; }
        public string Server { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Resource { get; set; }
        public bool UseStartTLS { get; set; }
        public bool UseSSL { get; set; }
        public bool AutoResolveConnectServer { get; set; }
        public bool UseCompression { get; set; }
        public bool RegisterAccount { get; set; }
        public bool EnableCapabilities { get; set; }
        public string ClientVersion { get; set; }

        /// <summary>
        /// Connects and logs in on a thread of its own; OnLogin, OnAuthError and the state events
        /// tell how it went.
        /// </summary>
        public void Open()
        {
            closing = false;
            new Thread(Run) { IsBackground = true }.Start();
        }

        public void Close()
        {
            if (XmppConnectionState == XmppConnectionState.Disconnected)
            {
                return;
            }
            closing = true;
            try
            {
                Send("</stream:stream>");
            }
            catch (Exception)
            {
            }
            Closed();
        }

        public void Send(Element element)
        {
            Send(element.ToString());
        }

        private void Run()
        {
            try
            {
                SetState(XmppConnectionState.Connecting);
                tcpClient = new TcpClient(Server, Port);
                stream = tcpClient.GetStream();
                reader = new StreamReader(stream, new UTF8Encoding(false));
                SetState(XmppConnectionState.Connected);
                StartStream();
                if (OnSaslStart != null)
                {
                    OnSaslStart(this, new agsXMPP.sasl.SaslEventArgs());
                }
                SetState(XmppConnectionState.Authenticating);
                // The stub always sends SASL PLAIN, and it reads and drops the mechanisms listed
                // in the first stream's features; agsXMPP chooses among the offered mechanisms,
                // such as DIGEST-MD5, unless an OnSaslStart handler picks one.
                string plain = Convert.ToBase64String(Encoding.UTF8.GetBytes("\0" + Username + "\0" + Password));
                Send("<auth xmlns='" + Sasl + "' mechanism='PLAIN'>" + plain + "</auth>");
                XElement answer = Next();
                if (answer.Name.LocalName != "success")
                {
                    if (OnAuthError != null)
                    {
                        OnAuthError(this, new Element(answer));
                    }
                    Close();
                    return;
                }
                SetState(XmppConnectionState.Authenticated);
                XElement features = StartStream();
                SetState(XmppConnectionState.Binding);
                Send(new XElement("iq", new XAttribute("type", "set"), new XAttribute("id", "bind_1"),
                    new XElement(XName.Get("bind", "urn:ietf:params:xml:ns:xmpp-bind"), new XElement(XName.Get("resource", "urn:ietf:params:xml:ns:xmpp-bind"), Resource))).ToString(SaveOptions.DisableFormatting));
                // The bind answer is read and dropped, so a resource the server assigns is not
                // taken up; agsXMPP keeps the bound address in MyJID, which this stub lacks.
                Next();
                if (features.Elements().Any(e => e.Name.LocalName == "session"))
                {
                    Send("<iq type='set' id='session_1'><session xmlns='urn:ietf:params:xml:ns:xmpp-session'/></iq>");
                    Next();
                }
                Send("<iq type='get' id='roster_1'><query xmlns='jabber:iq:roster'/></iq>");
                SetState(XmppConnectionState.SessionStarted);
                if (OnLogin != null)
                {
                    OnLogin(this);
                }
                for (XElement stanza = Next(); stanza != null; stanza = Next())
                {
                    Dispatch(stanza);
                }
            }
            catch (Exception ex)
            {
                if (!closing && OnSocketError != null)
                {
                    OnSocketError(this, ex);
                }
            }
            if (!closing)
            {
                closing = true;
                Closed();
            }
        }

        private void Dispatch(XElement stanza)
        {
            switch (stanza.Name.LocalName)
            {
                case "presence":
                    if (OnPresence != null)
                    {
                        OnPresence(this, new Presence(stanza));
                    }
                    break;
                case "message":
                    Message msg = new Message(stanza);
                    MessageGrabber.Handle(this, msg);
                    if (OnMessage != null)
                    {
                        OnMessage(this, msg);
                    }
                    break;
                case "iq":
                    XElement query = stanza.Elements().FirstOrDefault(e => e.Name.NamespaceName == "jabber:iq:roster");
                    if (query == null)
                    {
                        if (OnIq != null)
                        {
                            OnIq(this, new IQ(stanza));
                        }
                        break;
                    }
                    if (OnRosterStart != null)
                    {
                        OnRosterStart(this);
                    }
                    foreach (XElement item in query.Elements())
                    {
                        RosterItem rosterItem = new RosterItem();
                        rosterItem.Jid = new Jid((string)item.Attribute("jid"));
                        rosterItem.Name = (string)item.Attribute("name");
                        rosterItem.Subscription = (SubscriptionType)Enum.Parse(typeof(SubscriptionType), (string)item.Attribute("subscription") ?? "none");
                        if (OnRosterItem != null)
                        {
                            OnRosterItem(this, rosterItem);
                        }
                    }
                    if (OnRosterEnd != null)
                    {
                        OnRosterEnd(this);
                    }
                    if ((string)stanza.Attribute("type") == "set")
                    {
                        Send("<iq type='result' id='" + (string)stanza.Attribute("id") + "'/>");
                    }
                    break;
                case "error":
                    if (OnStreamError != null)
                    {
                        OnStreamError(this, new Element(stanza));
                    }
                    break;
            }
        }

        private XElement StartStream()
        {
            depth = 0;
            Send("<?xml version='1.0'?><stream:stream to='" + Server + "' xmlns='jabber:client' xmlns:stream='http://etherx.jabber.org/streams' version='1.0'>");
            return Next();
        }

        /// <summary>
        /// Reads the next top-level element of the stream; null at its end.
        /// </summary>
        private XElement Next()
        {
            StringBuilder stanza = new StringBuilder();
            int c;
            while ((c = reader.Read()) >= 0)
            {
                if (c != '<')
                {
                    if (depth > 1)
                    {
                        stanza.Append((char)c);
                    }
                    continue;
                }
                string tag = ReadTag();
                if (tag.StartsWith("<?"))
                {
                    continue;
                }
                if (tag.StartsWith("</"))
                {
                    depth--;
                    if (depth == 0)
                    {
                        return null;
                    }
                    stanza.Append(tag);
                }
                else if (depth == 0)
                {
                    depth = 1;
                    continue;
                }
                else
                {
                    stanza.Append(tag);
                    if (!tag.EndsWith("/>"))
                    {
                        depth++;
                    }
                }
                if (depth == 1)
                {
                    string xml = stanza.ToString();
                    // OnReadSocketData gets the UTF-8 bytes of each stanza's text as rebuilt here,
                    // not the raw bytes read from the socket as in agsXMPP, so the stream header
                    // and the whitespace between stanzas never reach it.
                    byte[] data = Encoding.UTF8.GetBytes(xml);
                    if (OnReadSocketData != null)
                    {
                        OnReadSocketData(this, data, data.Length);
                    }
                    if (OnReadXml != null)
                    {
                        OnReadXml(this, xml);
                    }
                    return XElement.Parse("<stream:stream xmlns='jabber:client' xmlns:stream='http://etherx.jabber.org/streams'>" + xml + "</stream:stream>").Elements().First();
                }
            }
            return null;
        }

        private string ReadTag()
        {
            StringBuilder tag = new StringBuilder("<");
            char quote = '\0';
            int c;
            while ((c = reader.Read()) >= 0)
            {
                tag.Append((char)c);
                if (quote != '\0')
                {
                    quote = c == quote ? '\0' : quote;
                }
                else if (c == '\'' || c == '"')
                {
                    quote = (char)c;
                }
                else if (c == '>')
                {
                    break;
                }
            }
            return tag.ToString();
        }

        private void Send(string xml)
        {
            if (OnWriteXml != null)
            {
                OnWriteXml(this, xml);
            }
            byte[] data = Encoding.UTF8.GetBytes(xml);
            if (OnWriteSocketData != null)
            {
                OnWriteSocketData(this, data, data.Length);
            }
            lock (this)
            {
                stream.Write(data, 0, data.Length);
            }
        }

        private void SetState(XmppConnectionState state)
        {
            XmppConnectionState = state;
            if (OnXmppConnectionStateChanged != null)
            {
                OnXmppConnectionStateChanged(this, state);
            }
        }

        private void Closed()
        {
            if (tcpClient != null)
            {
                tcpClient.Close();
            }
            SetState(XmppConnectionState.Disconnected);
            if (OnClose != null)
            {
                OnClose(this);
            }
        }
    }
}
