/*
 * Records a contact directory as its own MongoDB document, in a collection named after the class,
 * with a generated lowercase GUID as its id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// A directory of contacts; UpdatedOn tells when it was last indexed.
    /// </summary>
    public class CDirectory
    {
        private string _guid;
        private EDirectoryServerType _serverType;
        private DateTime _updatedOn;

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
        /// Only GOOGLE_TALK exists, so it is also what an unset ServerType reads as.
        /// </summary>
        public EDirectoryServerType ServerType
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

        /// <summary>
        /// A new directory holds DateTime.MinValue until something sets this, which reads as never
        /// indexed; values read from MongoDB come back in UTC.
        /// </summary>
        public DateTime UpdatedOn
        {
            get
            {
                return (this._updatedOn);
            }
            set
            {
                this._updatedOn = value;
            }
        }
    }
}
