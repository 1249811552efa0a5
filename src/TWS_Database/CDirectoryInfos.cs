/*
 * Embedded in CContact.DirectoryInfos rather than stored on its own, so it has no id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// Where a contact comes from: its directory, its key there and the user who owns it.
    /// </summary>
    public class CDirectoryInfos
    {
        /// <summary>
        /// Meant to match a CDirectory.Guid; nothing here checks that the directory exists.
        /// </summary>
        private string _directoryGuid;
        private string _externalKey;
        private string _ownerGuid;

        public string DirectoryGuid
        {
            get
            {
                return (this._directoryGuid);
            }
            set
            {
                this._directoryGuid = value;
            }
        }

        /// <summary>
        /// The contact's key within its directory, stored as given with no format check.
        /// </summary>
        public string ExternalKey
        {
            get
            {
                return (this._externalKey);
            }
            set
            {
                this._externalKey = value;
            }
        }

        /// <summary>
        /// Stored as given; nothing here ties it to DirectoryGuid or to a user record.
        /// </summary>
        public string OwnerGuid
        {
            get
            {
                return (this._ownerGuid);
            }
            set
            {
                this._ownerGuid = value;
            }
        }
    }
}
