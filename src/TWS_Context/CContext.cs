namespace TWS_Context
{
    /// <summary>
    /// Shared access to the database and the controllers, filled once by CFactory.Init.
    /// </summary>
    public class CContext
    {
        public static CDatabase Database;
        public static CControllers Controllers;
    }
}
