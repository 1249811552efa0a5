using System;
using TWS_Context;
using TWS_Database;

namespace TWS_ToolkitWebSvc
{
    /// <summary>
    /// Event channel to the users' clients: each event is stored for its user, where the client
    /// reads its events.
    /// </summary>
    public class TWS_ToolkitWebSvc
    {
        public static readonly TWS_ToolkitWebSvc instance = new TWS_ToolkitWebSvc();

        public void TWS_SendMessageEvent(string tokenGuid, string userGuid, string eventName, string source, string payload)
        {
            CMessageEvent messageEvent = new CMessageEvent();
            messageEvent.TokenGuid = tokenGuid;
            messageEvent.UserGuid = userGuid;
            messageEvent.Name = eventName;
            messageEvent.Source = source;
            messageEvent.Payload = payload;
            messageEvent.Date = DateTime.UtcNow;
            CContext.Database.Save<CMessageEvent>(messageEvent);
        }
    }
}
