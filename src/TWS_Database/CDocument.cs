/*
 * Stores a message, SMS or call entry both as a MongoDB document, in a collection named after the
 * class, and, through its DataContract attributes, as the JSON the web services send. A child is
 * embedded in its root's ChildDocuments and carries the root's id in RootGuid. CDatabase finds the
 * current conversation by taking CONVERSATION documents, newest CreateOn first, and keeping the
 * first one whose Acls set equals the persons asked for.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// Document of the back end: a message, an SMS or a call entry. Acls list the users and persons who may see it; a child document lives in its root's ChildDocuments.
    /// </summary>
    [DataContract]
    public class CDocument
    {
        private string _guid;
        private string _subject;
        private string _text;
        /// <summary>
        /// Starts empty rather than null, which matters because CDatabase builds a HashSet from
        /// Acls and the HashSet constructor throws on null. That match ignores order and
        /// duplicates: Acls [a, b, b] matches persons [b, a].
        /// </summary>
        private List<string> _acls = new List<string>();
        private string _ownerGuid;
        private DateTime _createOn;
        private EActionType _actionType;
        private ECallLogType _callType;
        private string _toGuid;
        private string _toLastName;
        private string _toFirstName;
        private string _toPicture;
        private CSMS _sms;
        private List<CDocument> _childDocuments;
        private string _rootGuid;

        /// <summary>
        /// Id generated as a new lowercase GUID string when empty at save; the same name is used as
        /// the JSON member.
        /// </summary>
        [BsonId(IdGenerator = typeof(CGuidGenerator))]
        [DataMember]
        public string Guid
        {
            get
            {
                return (this._guid);
            }
            set
            {
                this._guid = value;
            }
        }

        [DataMember]
        public string Subject
        {
            get
            {
                return (this._subject);
            }
            set
            {
                this._subject = value;
            }
        }

        [DataMember]
        public string Text
        {
            get
            {
                return (this._text);
            }
            set
            {
                this._text = value;
            }
        }

        [DataMember]
        public List<string> Acls
        {
            get
            {
                return (this._acls);
            }
            set
            {
                this._acls = value;
            }
        }

        [DataMember]
        public string OwnerGuid
        {
            get
            {
                return (this._ownerGuid);
            }
            set
            {
                this._ownerGuid = value;
            }
        }

        /// <summary>
        /// CDatabase sorts by this, newest first; when two conversations hold the same persons, the
        /// one with the later CreateOn is returned.
        /// </summary>
        [DataMember]
        public DateTime CreateOn
        {
            get
            {
                return (this._createOn);
            }
            set
            {
                this._createOn = value;
            }
        }

        /// <summary>
        /// Only CONVERSATION documents are searched by CDatabase's conversation lookup; DOCUMENT,
        /// the first member, applies when ActionType is never set.
        /// </summary>
        [DataMember]
        public EActionType ActionType
        {
            get
            {
                return (this._actionType);
            }
            set
            {
                this._actionType = value;
            }
        }

        /// <summary>
        /// Reads as ALL, the first member, on documents that are not call entries or where it was
        /// never set.
        /// </summary>
        [DataMember]
        public ECallLogType CallType
        {
            get
            {
                return (this._callType);
            }
            set
            {
                this._callType = value;
            }
        }

        /// <summary>
        /// ToGuid and the To name and picture fields are plain values stored with the document;
        /// nothing here refreshes them when the recipient's contact changes.
        /// </summary>
        [DataMember]
        public string ToGuid
        {
            get
            {
                return (this._toGuid);
            }
            set
            {
                this._toGuid = value;
            }
        }

        [DataMember]
        public string ToLastName
        {
            get
            {
                return (this._toLastName);
            }
            set
            {
                this._toLastName = value;
            }
        }

        [DataMember]
        public string ToFirstName
        {
            get
            {
                return (this._toFirstName);
            }
            set
            {
                this._toFirstName = value;
            }
        }

        [DataMember]
        public string ToPicture
        {
            get
            {
                return (this._toPicture);
            }
            set
            {
                this._toPicture = value;
            }
        }

        /// <summary>
        /// Null unless assigned; nothing here ties it to ActionType SMS.
        /// </summary>
        [DataMember]
        public CSMS Sms
        {
            get
            {
                return (this._sms);
            }
            set
            {
                this._sms = value;
            }
        }

        /// <summary>
        /// Starts null, unlike Acls, so code that adds a first child has to create the list.
        /// </summary>
        [DataMember]
        public List<CDocument> ChildDocuments
        {
            get
            {
                return (this._childDocuments);
            }
            set
            {
                this._childDocuments = value;
            }
        }

        [DataMember]
        public string RootGuid
        {
            get
            {
                // Falls back to Guid, so a root document reports its own id: with Guid "r1" and no
                // RootGuid set, this returns "r1". Serializers that read the property write that
                // fallback too, and with both unset it returns null.
                return (this._rootGuid ?? this._guid);
            }
            set
            {
                this._rootGuid = value;
            }
        }
    }
}
