/*
 * Holds a user's login to an external collaboration server, stored as one MongoDB document per
 * account in a collection named after the class; renaming the class points CDatabase at a new,
 * empty collection. UserGuid ties the account to its user, and nothing here stops a user from
 * having several accounts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// A user's account on an external collaboration server; Password is encrypted.
    /// </summary>
    public class CCollaborationInfos
    {
        private string _guid;
        private string _userGuid;
        private EServerType _serverType;
        private string _serverName;
        private string _username;
        private string _password;

        /// <summary>
        /// When Guid is null or empty at save, CGuidGenerator fills it with a new lowercase GUID
        /// string, so a new account needs no id of its own.
        /// </summary>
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

        /// <summary>
        /// EServerType has only EGTALK, which is also the default, so an unset ServerType reads as
        /// EGTALK.
        /// </summary>
        public EServerType ServerType
        {
            get
            {
                return (this._serverType);
            }
            set
            {
                this._serverType = value;
            }
        }

        public string ServerName
        {
            get
            {
                return (this._serverName);
            }
            set
            {
                this._serverName = value;
            }
        }

        public string Username
        {
            get
            {
                return (this._username);
            }
            set
            {
                this._username = value;
            }
        }

        /// <summary>
        /// Kept encrypted; CHelps.Uncrypt turns the base64 OpenSSL form it expects back into text,
        /// using the CryptKey app setting.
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
