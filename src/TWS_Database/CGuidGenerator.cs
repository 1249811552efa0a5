using System;
using MongoDB.Bson.Serialization;

namespace TWS_Database
{
    /// <summary>
    /// Id generator of the model: a new lowercase GUID string for an empty id.
    /// </summary>
    public class CGuidGenerator : IIdGenerator
    {
        public object GenerateId(object container, object document)
        {
            return Guid.NewGuid().ToString().ToLower();
        }

        public bool IsEmpty(object id)
        {
            return string.IsNullOrEmpty(id as string);
        }
    }
}
