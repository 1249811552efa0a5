/*
 * Holds one entry of a contact's Customs or Phones list; it has no id of its own and lives
 * embedded in the contact's document.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// A phone number or address of a contact.
    /// </summary>
    public class CContactInfo
    {
        private EContactInfoType _type;
        private string _key;
        private string _label;
        private string _value;
        private string _rawValue;

        /// <summary>
        /// EContactInfoType has only SOCIAL, which is its default, so every entry reads as SOCIAL
        /// even when Type was never set.
        /// </summary>
        public EContactInfoType Type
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

        public string Key
        {
            get
            {
                return (this._key);
            }
            set
            {
                this._key = value;
            }
        }

        public string Label
        {
            get
            {
                return (this._label);
            }
            set
            {
                this._label = value;
            }
        }

        public string Value
        {
            get
            {
                return (this._value);
            }
            set
            {
                this._value = value;
            }
        }

        /// <summary>
        /// Stored next to Value as an independent string; nothing here keeps the two in step, so
        /// code that changes one has to update the other itself.
        /// </summary>
        public string RawValue
        {
            get
            {
                return (this._rawValue);
            }
            set
            {
                this._rawValue = value;
            }
        }
    }
}
