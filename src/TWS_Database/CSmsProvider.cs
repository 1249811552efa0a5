/*
 * Stores a domain's SMS gateway account as its own MongoDB document, in a collection named after
 * the class, with a generated lowercase GUID as its id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// SMS gateway account of a domain; Password is the encrypted account code.
    /// </summary>
    public class CSmsProvider
    {
        private string _guid;
        private string _domainGuid;
        private string _password;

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
        /// Links the account to its domain; nothing here prevents several accounts for one domain.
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
        /// Kept encrypted; CHelps.Uncrypt decrypts its base64 OpenSSL form using the CryptKey app
        /// setting.
        /// </summary>
        public string Password
        {
            get
            {
                return (this._password);
            }
            set
            {
                this._password = value;
            }
        }
    }
}
