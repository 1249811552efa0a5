/*
 * Stores a notification of a document as its own MongoDB document, in a collection named after the
 * class, with a generated lowercase GUID as its id. It keeps its own copies of the document's id,
 * root id, type and subject, so these hold the values from when they were set even if the document
 * changes later.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// Notification of a document, read by the clients of its Recipients.
    /// </summary>
    public class CNotification
    {
        private string _guid;
        private string _documentGuid;
        private string _rootGuid;
        private EActionType _actionType;
        private string _subject;
        private DateTime _date;
        private List<string> _recipients;

        [BsonId(IdGenerator = typeof(CGuidGenerator))]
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

        /// <summary>
        /// Meant to hold a CDocument.Guid; nothing here checks that the document exists.
        /// </summary>
        public string DocumentGuid
        {
            get
            {
                return (this._documentGuid);
            }
            set
            {
                this._documentGuid = value;
            }
        }

        /// <summary>
        /// A plain property with no fallback, unlike CDocument.RootGuid; filling it from
        /// CDocument.RootGuid gives a root document's own id here, because that getter already
        /// falls back to Guid.
        /// </summary>
        public string RootGuid
        {
            get
            {
                return (this._rootGuid);
            }
            set
            {
                this._rootGuid = value;
            }
        }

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

        public DateTime Date
        {
            get
            {
                return (this._date);
            }
            set
            {
                this._date = value;
            }
        }

        /// <summary>
        /// Starts null; code reading it has to allow for a notification with no list assigned.
        /// </summary>
        public List<string> Recipients
        {
            get
            {
                return (this._recipients);
            }
            set
            {
                this._recipients = value;
            }
        }
    }
}
