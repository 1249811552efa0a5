using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// A session token; its Guid is the token the client sends, UserGuid the user it belongs to.
    /// </summary>
    public class CToken
    {
        private string _guid;
        private string _userGuid;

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
    }
}
