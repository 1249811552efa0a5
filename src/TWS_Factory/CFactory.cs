/*
 * Builds the shared database and controllers held in CContext on the first call to Init. The lock
 * and null check make later or concurrent calls do nothing. The connection string and database
 * name come from app settings, with local defaults.
 */
using System.Configuration;
using TWS_Context;

namespace TWS_Factory
{
    public class CFactory
    {
        private static object locker = new object();

        /// <summary>
        /// Creates the database and the controllers once, from the app settings.
        /// </summary>
        public static void Init()
        {
            lock (locker)
            {
                if (CContext.Database == null)
                {
                    CContext.Database = new CDatabase(ConfigurationManager.AppSettings["MongoConnection"] ?? "mongodb://localhost", ConfigurationManager.AppSettings["MongoDatabase"] ?? "CollabTest");
                    // Controllers is created only together with Database, so both exist once Init
                    // returns.
                    CContext.Controllers = new CControllers();
                }
            }
        }
    }
}
