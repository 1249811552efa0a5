using System.Collections.Generic;
using System.Linq;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Driver.Linq;
using TWS_Constants;
using TWS_Database;

namespace TWS_Context
{
    /// <summary>
    /// The MongoDB database of the back end: one collection per model class, named after it.
    /// </summary>
    public class CDatabase
    {
        private MongoDatabase _database = null;

        public CDatabase(string connectionString, string databaseName)
        {
            MongoServer server = MongoServer.Create(connectionString);
            server.Connect();
            _database = server.GetDatabase(databaseName);
        }

        private MongoCollection<T> Collection<T>()
        {
            return _database.GetCollection<T>(typeof(T).Name, SafeMode.True);
        }

        public void Save<T>(T item)
        {
            Collection<T>().Save(item);
        }

        public IQueryable<T> Queryable<T>()
        {
            return Collection<T>().AsQueryable();
        }

        public void Remove<T>(string guid)
        {
            Collection<T>().Remove(Query.EQ("_id", guid));
        }

        /// <summary>
        /// The newest conversation whose Acls hold exactly these persons, in any order.
        /// </summary>
        public string GetCurrentConversationIdByPersonGuids(string[] personGuids)
        {
            return Queryable<CDocument>().Where(d => d.ActionType == EActionType.CONVERSATION).OrderByDescending(d => d.CreateOn).AsEnumerable()
                .Where(d => new HashSet<string>(d.Acls).SetEquals(personGuids)).Select(d => d.Guid).FirstOrDefault();
        }
    }
}
