/*
 * Defines two MongoDB-backed data contracts, Cuser and CWorkGroup. It also defines a collaboration
 * service that builds sample users, groups and ACL-tagged documents and counts documents visible
 * to one ACL with a direct MongoDB query, and the CSocialChatRequest payload sent when a chat room
 * is announced.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ServiceModel.Web;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Linq;
using TWS_Database;
using TWS_Context;
using TWS_Constants;
using System.Runtime.Serialization.Json;
using TWS_Factory;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace ValnoVia
{
    [DataContract]
    public class Cuser
    {
        private string _guid = null;
        private string _name = null;

        /// <summary>
        /// Marks Guid as the MongoDB document id, with CGuidGenerator as its id generator.
        /// </summary>
        [BsonId(IdGenerator = typeof(CGuidGenerator))]
        [DataMember]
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

        [DataMember]
        public string Name
        {
            get
            {
                return (this._name);
            }
            set
            {
                this._name = value;
            }
        }


    }

    [DataContract]
    public class CWorkGroup
    {
        private string _guid = null;
        private string _name = null;

        [BsonId(IdGenerator = typeof(CGuidGenerator))]
        [DataMember]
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

        [DataMember]
        public string Name
        {
            get
            {
                return (this._name);
            }
            set
            {
                this._name = value;
            }
        }


        [DataMember]
        public List<String> Members
        {
            get
            {
                return (this._members);
            }

            set
            {
                this._members = value;
            }
        }

        /// <summary>
        /// Initialized so a new group starts with an empty member list rather than null.
        /// </summary>
        private List<string> _members = new List<string>();
    }
    public class TWS_CCollaborationWebSvc : ICollaborationWebSvc
    {
        string databaseConnection = "mongodb://localhost";
        string databaseName = "CollabTest";


        public TWS_CCollaborationWebSvc()
        {
        }

        public void initializeWorkGroup()
        {
            for (int i = 0; i < 100; i++)
            { 
            
                CWorkGroup group = new CWorkGroup();
                // X3 formats the index as three uppercase hex digits: i = 10 gives "Guid00A".
                group.Guid = "Guid" + String.Format("{0:X3}", i);
                group.Name = "Guid" + String.Format("{0:X3}", i);


            }
        }

        public void initializeUsers()
        {

            for (int i = 0; i < 100; i++)
            {

                Cuser user = new Cuser();
                user.Guid = "Guid" + String.Format("{0:X3}", i);
                user.Name = "Guid" + String.Format("{0:X3}", i);


            }
        }

        public void InsertDocument()
        {

            for (int i = 0; i < 1000; i++)
            {

                CDocument document = new CDocument();
                document.Guid = Guid.NewGuid().ToString();
                document.Subject = "Subject: " + String.Format("{0:X3}", i);
                document.Text = "Subject: " + String.Format("{0:X3}", i);

                // Each document gets one user ACL (i % 50) and one group ACL (i % 100). For i =
                // 123 both remainders are 23, which is "017" in hex, giving USRGUID:017 and
                // GRPGUID:017.
                document.Acls.Add("USRGUID:" + String.Format("{0:X3}", i % 50));
                document.Acls.Add("GRPGUID:" + String.Format("{0:X3}", i % 100));

                CContext.Database.Save<CDocument>(document);
            }

        }

        /// <summary>
        /// Opens its own server connection per call, loads every document in the "CDocument"
        /// collection whose Acls array contains the given value, and returns the count. For
        /// example, "USRGUID:017" matches the 20 seeded documents with i % 50 == 23.
        /// </summary>
        public int FindDocuments(string Acl)
        {
            MongoServer _ms = MongoServer.Create(databaseConnection);
            _ms.Connect();

            MongoDatabase _db = _ms.GetDatabase(databaseName);
            // SafeMode.True makes the driver confirm each write on this collection.
            MongoCollection<CDocument> collectionDocument = _db.GetCollection<CDocument>("CDocument", SafeMode.True);

            var find = Query.In("Acls", new BsonArray(new string[] { Acl }));

            CDocument[] browsableDocuments = collectionDocument.Find(find).AsEnumerable().ToArray<CDocument>();

            _ms.Disconnect();

            return browsableDocuments.Count<CDocument>();

        }
    }
}

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// Serialized by SendMessageToContact as the body of the GTalkChatRequest event.
    /// DataContractSerializer does not call constructors, so the lack of a parameterless one does
    /// not block deserialization.
    /// </summary>
    [DataContract]
    public class CSocialChatRequest
    {
        [DataMember]
        public string roomId;
        [DataMember]
        public string roomUrl;
        [DataMember]
        public string contactGuid;

        public CSocialChatRequest(string _roomId, string _roomUrl, string _contactGuid)
        {
            this.roomId = _roomId;
            this.roomUrl = _roomUrl;
            this.contactGuid = _contactGuid;
        }
    }
}
