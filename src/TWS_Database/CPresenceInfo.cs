/*
 * Holds a contact's presence on one channel, embedded in CContact.Presences with no id of its own.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// Presence of a contact on one channel.
    /// </summary>
    public class CPresenceInfo
    {
        private EPresenceType _type;
        private string _summary;
        private string _statusBusy;

        /// <summary>
        /// EPresenceType has only SPEAK, so any unset Type reads as SPEAK.
        /// </summary>
        public EPresenceType Type
        {
            get
            {
                return (this._type);
            }
            set
            {
                this._type = value;
            }
        }

        public string Summary
        {
            get
            {
                return (this._summary);
            }
            set
            {
                this._summary = value;
            }
        }

        /// <summary>
        /// A string, not a flag; its value is stored as given, with no parsing.
        /// </summary>
        public string StatusBusy
        {
            get
            {
                return (this._statusBusy);
            }
            set
            {
                this._statusBusy = value;
            }
        }
    }
}
