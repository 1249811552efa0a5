/*
 * Holds one external account of a contact, embedded in CContact.ExternalUserInfos with no id of
 * its own.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// Account of a contact on an external server.
    /// </summary>
    public class CExternalUserInfos
    {
        private EDirectoryServerType _type;
        private string _username;

        /// <summary>
        /// EDirectoryServerType has only GOOGLE_TALK, so that is the value of any unset Type.
        /// </summary>
        public EDirectoryServerType Type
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
    }
}
