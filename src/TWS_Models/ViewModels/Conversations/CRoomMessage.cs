/*
 * Holds one chat-room message as a data contract. Every property except DisplayDateTime carries
 * DataMember, so DataContractSerializer (used through CUtils) writes and reads them.
 * DisplayDateTime is only computed on read from DateTime.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Threading;

namespace TWS_Models.ViewModels.Conversations
{
    [Serializable]
    [DataContract]
    public class CRoomMessage
    {
        public enum EOrientation
        {
            LEFT,
            RIGHT
        }

        private string _userGuid = null;
        private string _displayName = null;
        /// <summary>
        /// CSocialContact fills Lastname with the contact's address, not a surname. CSocialRoom
        /// compares it with its own address to tell its own messages from incoming ones.
        /// </summary>
        private string _lastname = null;
        private string _firstname = null;
        private string _picture = null;
        /// <summary>
        /// A Message of "DISCONNECTED" makes the receiving CSocialRoom close itself.
        /// </summary>
        private string _message = null;
        /// <summary>
        /// Stays DateTime.MinValue unless set; SendMessageToContact sets it to local time.
        /// </summary>
        private DateTime _dateTime;
        /// <summary>
        /// SendMessageToContact sets this to "MESSAGE"; CSocialRoom.receiveMessage never reads it.
        /// </summary>
        private string _type = null;
        /// <summary>
        /// New messages default to LEFT; nothing in CSocialRoom changes it.
        /// </summary>
        private EOrientation _orientation = EOrientation.LEFT;
        
        [DataMember]
        public string UserGuid
        {
            get
            {
                return _userGuid;
            }
            set
            {
                _userGuid = value;
            }
        }

        [DataMember]
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }

        [DataMember]
        public string Lastname
        {
            get
            {
                return _lastname;
            }
            set
            {
                _lastname = value;
            }
        }

        [DataMember]
        public string Firstname
        {
            get
            {
                return _firstname;
            }
            set
            {
                _firstname = value;
            }
        }

        [DataMember]
        public string Picture
        {
            get
            {
                return _picture;
            }
            set
            {
                _picture = value;
            }
        }

        [DataMember]
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
            }
        }

        [DataMember]
        public DateTime DateTime
        {
            get
            {
                return _dateTime;
            }
            set
            {
                _dateTime = value;
            }
        }

        [XmlIgnore]
        public string DisplayDateTime
        {
            get 
            { 
                // Formats with the calling thread's culture at read time, so the same message can
                // display differently on threads with different cultures.
                return DateTime.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
            }
        }

        [DataMember]
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        [DataMember]
        public EOrientation Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                _orientation = value;
            }
        }
    }
}
