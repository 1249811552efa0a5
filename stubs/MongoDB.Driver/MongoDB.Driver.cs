// Stand-in for the legacy MongoDB C# driver (mongocsharpdriver 1.x) and for the MongoDB server it
// talks to: no driver of that API and no server can be had here. Only the members the back end
// calls. Documents go through the real MongoDB.Bson serializers and are kept per collection in a
// file of extended JSON, <data folder>/<database>/<collection>.json, so data survives restarts and
// can be seeded by hand. The data folder is the app setting MongoDataFolder (default "data").
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using MongoDB.Driver.Builders;

namespace MongoDB.Driver
{
    public class SafeMode
    {
        public static readonly SafeMode True = new SafeMode();
    }

    public interface IMongoQuery
    {
    }

    public class MongoServer
    {
        private string dataFolder;

        public static MongoServer Create(string connectionString)
        {
            MongoServer server = new MongoServer();
            server.dataFolder = ConfigurationManager.AppSettings["MongoDataFolder"] ?? "data";
            return server;
        }

        public void Connect()
        {
            Directory.CreateDirectory(dataFolder);
        }

        public void Disconnect()
        {
        }

        public MongoDatabase GetDatabase(string name)
        {
            return new MongoDatabase(Path.Combine(dataFolder, name));
        }
    }

    public class MongoDatabase
    {
        private static readonly Dictionary<string, CollectionFile> files = new Dictionary<string, CollectionFile>();
        private readonly string folder;

        internal MongoDatabase(string folder)
        {
            this.folder = folder;
        }

        public MongoCollection<T> GetCollection<T>(string name, SafeMode safeMode)
        {
            string path = Path.GetFullPath(Path.Combine(folder, name + ".json"));
            lock (files)
            {
                if (!files.ContainsKey(path))
                {
                    files[path] = new CollectionFile(path);
                }
                return new MongoCollection<T>(files[path]);
            }
        }
    }

    public class MongoCollection<T>
    {
        private readonly CollectionFile file;

        internal MongoCollection(CollectionFile file)
        {
            this.file = file;
        }

        public void Save(T document)
        {
            IBsonIdProvider idProvider = BsonSerializer.LookupSerializer<T>() as IBsonIdProvider;
            object id;
            Type idType;
            IIdGenerator generator;
            if (idProvider != null && idProvider.GetDocumentId(document, out id, out idType, out generator) && generator != null && generator.IsEmpty(id))
            {
                idProvider.SetDocumentId(document, generator.GenerateId(this, document));
            }
            file.Save(document.ToBsonDocument());
        }

        public IEnumerable<T> Find(IMongoQuery query)
        {
            return file.Find(((Query)query).Matches).Select(d => BsonSerializer.Deserialize<T>(d));
        }

        public IEnumerable<T> FindAll()
        {
            return file.Find(d => true).Select(d => BsonSerializer.Deserialize<T>(d));
        }

        public void Remove(IMongoQuery query)
        {
            file.Remove(((Query)query).Matches);
        }
    }

    /// <summary>
    /// One collection: its documents by _id in memory, each save appended to the file, the file
    /// written anew on a remove and when it holds older copies of a document.
    /// </summary>
    internal class CollectionFile
    {
        private readonly string path;
        private readonly Dictionary<BsonValue, BsonDocument> documents = new Dictionary<BsonValue, BsonDocument>();

        public CollectionFile(string path)
        {
            this.path = path;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            int count = 0;
            if (File.Exists(path))
            {
                using (JsonReader reader = new JsonReader(File.ReadAllText(path)))
                {
                    while (!reader.IsAtEndOfFile())
                    {
                        BsonDocument document = BsonSerializer.Deserialize<BsonDocument>(reader);
                        documents[document["_id"]] = document;
                        count++;
                    }
                }
            }
            if (count != documents.Count)
            {
                Rewrite();
            }
        }

        public void Save(BsonDocument document)
        {
            lock (this)
            {
                documents[document["_id"]] = document;
                File.AppendAllText(path, ToJson(document));
            }
        }

        public List<BsonDocument> Find(Func<BsonDocument, bool> matches)
        {
            lock (this)
            {
                return documents.Values.Where(matches).ToList();
            }
        }

        public void Remove(Func<BsonDocument, bool> matches)
        {
            lock (this)
            {
                foreach (BsonDocument document in documents.Values.Where(matches).ToList())
                {
                    documents.Remove(document["_id"]);
                }
                Rewrite();
            }
        }

        private void Rewrite()
        {
            File.WriteAllText(path, string.Concat(documents.Values.Select(ToJson)));
        }

        private static string ToJson(BsonDocument document)
        {
            return document.ToJson(new JsonWriterSettings { OutputMode = JsonOutputMode.RelaxedExtendedJson }) + "\n";
        }
    }
}

namespace MongoDB.Driver.Builders
{
    using MongoDB.Bson;

    public class Query : MongoDB.Driver.IMongoQuery
    {
        internal System.Func<BsonDocument, bool> Matches;

        /// <summary>
        /// A document whose field holds one of the values, or, for an array field, holds one of
        /// them among its items.
        /// </summary>
        public static MongoDB.Driver.IMongoQuery In(string name, BsonArray values)
        {
            return new Query { Matches = d => d.Contains(name) && (d[name].IsBsonArray ? d[name].AsBsonArray.Any(values.Contains) : values.Contains(d[name])) };
        }

        public static MongoDB.Driver.IMongoQuery EQ(string name, BsonValue value)
        {
            return In(name, new BsonArray { value });
        }
    }
}
