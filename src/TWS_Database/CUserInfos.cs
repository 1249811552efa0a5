using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// Login of a contact that is a user of the product.
    /// </summary>
    public class CUserInfos
    {
        private string _username;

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
