/*
 * Stores an event for a user's client as its own MongoDB document, in a collection named after the
 * class, with a generated lowercase GUID as its id. Every field but Date is a plain string, so any
 * structured payload must be turned into text by whoever creates the event and parsed again by
 * whoever reads it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// Event sent to a user's client through the toolkit event channel.
    /// </summary>
    public class CMessageEvent
    {
        private string _guid;
        private string _tokenGuid;
        private string _userGuid;
        private string _name;
        private string _source;
        private string _payload;
        private DateTime _date;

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
        /// Stored as given; nothing here checks it against a token record or against UserGuid.
        /// </summary>
        public string TokenGuid
        {
            get
            {
                return (this._tokenGuid);
            }
            set
            {
                this._tokenGuid = value;
            }
        }

        /// <summary>
        /// Stored as given; nothing here checks it against a user record.
        /// </summary>
        public string UserGuid
        {
            get
            {
                return (this._userGuid);
            }
            set
            {
                this._userGuid = value;
            }
        }

        public string Name
        {
            get
            {
                return (this._name);
            }
            set
            {
                this._name = value;
            }
        }

        public string Source
        {
            get
            {
                return (this._source);
            }
            set
            {
                this._source = value;
            }
        }

        public string Payload
        {
            get
            {
                return (this._payload);
            }
            set
            {
                this._payload = value;
            }
        }

        /// <summary>
        /// Holds DateTime.MinValue unless set; MongoDB keeps it as UTC milliseconds, so it reads
        /// back in UTC, which matters when comparing it with local times.
        /// </summary>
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
    }
}
