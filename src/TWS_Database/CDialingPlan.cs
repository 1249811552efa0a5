/*
 * Stores a domain's country code as its own MongoDB document, in a collection named after the
 * class, keyed by a generated lowercase GUID.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// Dialing plan of a domain: its country code, without the plus.
    /// </summary>
    public class CDialingPlan
    {
        private string _guid;
        private string _domainGuid;
        private string _countryCode;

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
        /// Links the plan to its domain; nothing here prevents two plans for the same domain.
        /// </summary>
        public string DomainGuid
        {
            get
            {
                return (this._domainGuid);
            }
            set
            {
                this._domainGuid = value;
            }
        }

        /// <summary>
        /// A plain string with no validation, so any format check has to happen where it is set.
        /// </summary>
        public string CountryCode
        {
            get
            {
                return (this._countryCode);
            }
            set
            {
                this._countryCode = value;
            }
        }
    }
}
