// Stand-in for the agsXMPP client library: the stanza types, enums and delegates CGTalkContact uses.
// Each stanza is an XML element (System.Xml.Linq); see XmppClientConnection.cs for the connection.
using System;
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using agsXMPP.Xml.Dom;

namespace agsXMPP.Xml.Dom
{
    public class Element
    {
        internal XElement Xml;

        internal Element(XElement xml)
        {
            Xml = xml;
        }

        internal string Child(string name)
        {
            XElement child = Xml.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            return child == null ? null : child.Value;
        }

        internal void SetChild(string name, string value)
        {
            Xml.Elements().Where(e => e.Name.LocalName == name).Remove();
            if (value != null)
            {
                Xml.Add(new XElement(name, value));
            }
        }

        internal T Type<T>(T absent) where T : struct
        {
            string type = (string)Xml.Attribute("type");
            return type == null ? absent : (T)Enum.Parse(typeof(T), type);
        }

        public override string ToString()
        {
            return Xml.ToString(SaveOptions.DisableFormatting);
        }
    }
}

namespace agsXMPP
{
    public delegate void ObjectHandler(object sender);
    public delegate void ErrorHandler(object sender, Exception ex);
    public delegate void XmppElementHandler(object sender, Element e);
    public delegate void XmppConnectionStateHandler(object sender, XmppConnectionState state);
    public delegate void XmlHandler(object sender, string xml);
    public delegate void MessageCB(object sender, agsXMPP.protocol.client.Message msg, object data);

    public enum XmppConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
        Authenticating,
        Authenticated,
        Binding,
        SessionStarted
    }

    /// <summary>
    /// An address user@server/resource.
    /// </summary>
    public class Jid
    {
        public Jid(string jid)
        {
            int slash = jid.IndexOf('/');
            string bare = slash < 0 ? jid : jid.Substring(0, slash);
            Resource = slash < 0 ? null : jid.Substring(slash + 1);
            int at = bare.IndexOf('@');
            User = at < 0 ? null : bare.Substring(0, at);
            Server = bare.Substring(at + 1);
        }

        public Jid(string user, string server, string resource)
        {
            User = user;
            Server = server;
            Resource = resource;
        }

        public string User { get; private set; }

        public string Server { get; private set; }

        public string Resource { get; private set; }

        public string Bare
        {
            get { return User == null ? Server : User + "@" + Server; }
        }

        public override string ToString()
        {
            return Resource == null ? Bare : Bare + "/" + Resource;
        }
    }
}

namespace agsXMPP.Collections
{
    public class BareJidComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return string.Compare(((Jid)x).Bare, ((Jid)y).Bare, StringComparison.OrdinalIgnoreCase);
        }
    }
}

namespace agsXMPP.protocol.client
{
    public delegate void PresenceHandler(object sender, Presence pres);
    public delegate void MessageHandler(object sender, Message msg);
    public delegate void IqHandler(object sender, IQ iq);

    public enum ShowType
    {
        NONE,
        away,
        chat,
        dnd,
        xa
    }

    public enum PresenceType
    {
        available,
        subscribe,
        subscribed,
        unsubscribe,
        unsubscribed,
        unavailable,
        probe,
        error
    }

    public enum MessageType
    {
        normal,
        error,
        chat,
        groupchat,
        headline
    }

    public enum IqType
    {
        get,
        set,
        result,
        error
    }

    public class Presence : Element
    {
        public Presence() : base(new XElement("presence"))
        {
        }

        internal Presence(XElement xml) : base(xml)
        {
        }

        public PresenceType Type
        {
            get { return Type(PresenceType.available); }
        }

        public ShowType Show
        {
            get { return Child("show") == null ? ShowType.NONE : (ShowType)Enum.Parse(typeof(ShowType), Child("show")); }
            set { SetChild("show", value == ShowType.NONE ? null : value.ToString()); }
        }

        public string Status
        {
            get { return Child("status"); }
            set { SetChild("status", value); }
        }

        public Jid From
        {
            get { return new Jid((string)Xml.Attribute("from")); }
        }
    }

    public class Message : Element
    {
        public Message() : base(new XElement("message"))
        {
        }

        internal Message(XElement xml) : base(xml)
        {
        }

        public MessageType Type
        {
            get { return Type(MessageType.normal); }
            set { Xml.SetAttributeValue("type", value.ToString()); }
        }

        public Jid To
        {
            get { return new Jid((string)Xml.Attribute("to")); }
            set { Xml.SetAttributeValue("to", value.ToString()); }
        }

        public Jid From
        {
            get { return new Jid((string)Xml.Attribute("from")); }
        }

        public string Body
        {
            get { return Child("body"); }
            set { SetChild("body", value); }
        }
    }

    public class IQ : Element
    {
        internal IQ(XElement xml) : base(xml)
        {
        }

        public IqType Type
        {
            get { return Type(IqType.get); }
        }

        public Element Query
        {
            get { return Xml.Elements().Select(e => new Element(e)).FirstOrDefault(); }
        }
    }
}

namespace agsXMPP.protocol.iq.roster
{
    public enum SubscriptionType
    {
        none,
        to,
        from,
        both,
        remove
    }

    public class RosterItem
    {
        public string Name { get; internal set; }

        public Jid Jid { get; internal set; }

        public SubscriptionType Subscription { get; internal set; }
    }
}

namespace agsXMPP.protocol.iq.agent
{
    public class Agent
    {
    }
}

namespace agsXMPP.protocol.iq.disco
{
    public class DiscoInfo : Element
    {
        internal DiscoInfo(XElement xml) : base(xml)
        {
        }
    }

    /// <summary>
    /// DiscoManager here takes the connection and does nothing with it, and it offers none of
    /// agsXMPP's discovery requests.
    /// </summary>
    public class DiscoManager
    {
        public DiscoManager(XmppClientConnection connection)
        {
        }
    }
}

namespace agsXMPP.sasl
{
    public delegate void SaslEventHandler(object sender, SaslEventArgs args);

    /// <summary>
    /// SaslEventArgs has no members in this stub, so an OnSaslStart handler cannot set Auto or
    /// Mechanism to pick a SASL mechanism as it can with agsXMPP; the connection here sends PLAIN
    /// whatever the handler does.
    /// </summary>
    public class SaslEventArgs : EventArgs
    {
    }
}
