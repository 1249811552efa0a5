/*
 * Records an SMS sent for a document, embedded in CDocument.Sms and sent to clients through its
 * DataContract. The member names sentOn, smsId and statusCode are used as they stand for both the
 * JSON members and the MongoDB fields, so renaming them changes what clients read and which stored
 * fields load.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// An SMS sent through the gateway; smsId is the gateway's id.
    /// </summary>
    [DataContract]
    public class CSMS
    {
        private DateTime _sentOn;
        private string _toNumber;
        private string _smsId;
        private string _statusCode;

        /// <summary>
        /// DateTime.MinValue until set; MongoDB stores it as UTC milliseconds.
        /// </summary>
        [DataMember]
        public DateTime sentOn
        {
            get
            {
                return (this._sentOn);
            }
            set
            {
                this._sentOn = value;
            }
        }

        [DataMember]
        public string ToNumber
        {
            get
            {
                return (this._toNumber);
            }
            set
            {
                this._toNumber = value;
            }
        }

        [DataMember]
        public string smsId
        {
            get
            {
                return (this._smsId);
            }
            set
            {
                this._smsId = value;
            }
        }

        /// <summary>
        /// The gateway's status kept as text; nothing here parses or checks it.
        /// </summary>
        [DataMember]
        public string statusCode
        {
            get
            {
                return (this._statusCode);
            }
            set
            {
                this._statusCode = value;
            }
        }
    }
}
