/*
 * Describes one person, whether a product user or a directory entry, as one MongoDB document in a
 * collection named after the class. Everything hanging off a contact is embedded in that same
 * document rather than stored in separate collections: user details, directory origin, external
 * accounts, custom entries, phones and presences. Saving the contact therefore writes all of them
 * at once, and loading it brings them all back together.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// A person: a user of the product or a contact of a directory.
    /// </summary>
    public class CContact
    {
        private string _guid;
        private string _personGuid;
        private string _firstname;
        private string _lastname;
        private string _picture;
        private string _domainGuid;
        private string _company;
        private DateTime _updatedOn;
        private CUserInfos _userInfos;
        private CDirectoryInfos _directoryInfos;
        /// <summary>
        /// The only list that starts empty, so accounts can be added to a new contact right away;
        /// Customs, Phones and Presences start null and must be assigned before anything is added
        /// to them.
        /// </summary>
        private List<CExternalUserInfos> _externalUserInfos = new List<CExternalUserInfos>();
        private List<CContactInfo> _customs;
        private List<CContactInfo> _phones;
        private List<CPresenceInfo> _presences;

        /// <summary>
        /// When the id is null or empty at save, CGuidGenerator gives it a new lowercase GUID
        /// string.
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

        /// <summary>
        /// A value separate from Guid; nothing in this class derives one from the other or checks
        /// that they differ.
        /// </summary>
        public string PersonGuid
        {
            get
            {
                return (this._personGuid);
            }
            set
            {
                this._personGuid = value;
            }
        }

        public string Firstname
        {
            get
            {
                return (this._firstname);
            }
            set
            {
                this._firstname = value;
            }
        }

        public string Lastname
        {
            get
            {
                return (this._lastname);
            }
            set
            {
                this._lastname = value;
            }
        }

        public string Picture
        {
            get
            {
                return (this._picture);
            }
            set
            {
                this._picture = value;
            }
        }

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

        public string Company
        {
            get
            {
                return (this._company);
            }
            set
            {
                this._company = value;
            }
        }

        /// <summary>
        /// The MongoDB driver stores DateTime as UTC milliseconds, so a value read back is in UTC
        /// and has lost any sub-millisecond part.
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

        /// <summary>
        /// Starts null; nothing in this class creates it, so readers have to allow for a contact
        /// without it.
        /// </summary>
        public CUserInfos UserInfos
        {
            get
            {
                return (this._userInfos);
            }
            set
            {
                this._userInfos = value;
            }
        }

        /// <summary>
        /// Starts null; when set, it records which CDirectory the contact came from, the contact's
        /// key there, and its owner.
        /// </summary>
        public CDirectoryInfos DirectoryInfos
        {
            get
            {
                return (this._directoryInfos);
            }
            set
            {
                this._directoryInfos = value;
            }
        }

        public List<CExternalUserInfos> ExternalUserInfos
        {
            get
            {
                return (this._externalUserInfos);
            }
            set
            {
                this._externalUserInfos = value;
            }
        }

        public List<CContactInfo> Customs
        {
            get
            {
                return (this._customs);
            }
            set
            {
                this._customs = value;
            }
        }

        /// <summary>
        /// Holds CContactInfo entries just like Customs; the two lists share one type and are kept
        /// apart only by which property they sit in.
        /// </summary>
        public List<CContactInfo> Phones
        {
            get
            {
                return (this._phones);
            }
            set
            {
                this._phones = value;
            }
        }

        public List<CPresenceInfo> Presences
        {
            get
            {
                return (this._presences);
            }
            set
            {
                this._presences = value;
            }
        }
    }
}
