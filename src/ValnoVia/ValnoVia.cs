/*
 * Exposes social chat, SMS and document operations as an ASMX web service that scripts can also
 * call. One CSocialContact per session token lives in a static dictionary shared by all requests.
 * Connecting creates or reuses it, disconnecting removes it, and the chat and presence calls look
 * it up by token and do nothing for an unknown token. The other methods forward to CSMSManager,
 * CDocumentManager or the database layer.
 */
namespace ValnoVia {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    [System.Web.Services.WebService(Namespace = "http://www.telvirex.fr")]
    [System.Web.Services.WebServiceBinding(ConformsTo = System.Web.Services.WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class ValnoVia : System.Web.Services.WebService, ISocialCollaborationWebSvc
    {
        /// <summary>
        /// Static, so it outlives each service instance and is shared across requests; connect and
        /// disconnect change it under a lock on the dictionary itself.
        /// </summary>
        private static Dictionary<string, CSocialContact> socialContactItems = new Dictionary<string, CSocialContact>();
        public static TWS_ToolkitWebSvc.TWS_ToolkitWebSvc toolkit;

        /// <summary>
        /// Runs on every construction of the service object.
        /// </summary>
        public ValnoVia() {
            TWS_Factory.CFactory.Init();
        }

        /// <summary>
        /// Returns false if the token has no user. Otherwise each GTALK collaboration info connects
        /// the token's contact, and the result is that contact's connected flag after the last one;
        /// with no GTALK info the result stays false.
        /// </summary>
        public bool TWS_ConnectToSocialNetwork(string guidToken, string infoGuid, TWS_Constants.ETWSState state, string status) {
            bool connected = false;
            TWS_Database.CContact user = TWS_Context.CContext.Controllers.Tokens.GetUserByToken(guidToken, true);
            if (user == null)
                return connected;
            TWS_Database.CCollaborationInfos[] infos = TWS_Context.CContext.Controllers.User.GetCollaborationInfos(guidToken);
            foreach (TWS_Database.CCollaborationInfos info in infos) {
                if (info == null)
                    continue;
                switch (info.ServerType) {
                    case TWS_Constants.EServerType.EGTALK: CGTalkContact contact = null;
                        lock (socialContactItems) {
                            // Keyed by token, so a second GTALK info for the same token reuses the
                            // contact created for the first.
                            if (socialContactItems.ContainsKey(guidToken) == false) {
                                contact = new CGTalkContact(guidToken, user, info);
                                socialContactItems.Add(guidToken, contact);
                            } else
                                contact = socialContactItems[guidToken] as CGTalkContact;
                        }
                        contact.Connect(state, status);
                        TWS_Logger.CLogger.Info("Social network connect");
                        // Waits outside the lock so requests for other tokens are not blocked for
                        // up to 15000 ms.
                        contact.waitEvent.WaitOne(15000);
                        TWS_Logger.CLogger.Info("Social network connected : " + contact.connected);
                        // After a timeout this holds whatever connected is at that moment, usually
                        // still false.
                        connected = contact.connected;
                        break;
                    default:
                        break;
                }
            }
            return connected;
        }

        /// <summary>
        /// The token's entry is removed even when its value is null; Disconnect runs while the lock
        /// is held.
        /// </summary>
        public void TWS_DisconnectFromSocialNetwork(string guidToken, string infoGuid) {
            lock (socialContactItems) {
                if (socialContactItems.ContainsKey(guidToken)) {
                    CSocialContact item = socialContactItems[guidToken];
                    if (item != null)
                        item.Disconnect();
                    socialContactItems.Remove(guidToken);
                }
            }
        }

        /// <summary>
        /// Does nothing when the token has no connected contact.
        /// </summary>
        public void TWS_StartSocialChat(string guidToken, string roomId, string rtmpUrl, string email) {
            CSocialContact item = null;
            if (socialContactItems.ContainsKey(guidToken)) {
                item = socialContactItems[guidToken];
                item.StartChat(roomId, rtmpUrl, email);
            }
        }

        public void TWS_StopSocialChat(string guidToken, string roomId) {
            if (socialContactItems.ContainsKey(guidToken)) {
                CSocialContact item = socialContactItems[guidToken];
                item.StopChat(roomId, null);
            }
        }

        /// <summary>
        /// Presence changes for an unknown token are ignored.
        /// </summary>
        public void TWS_SetSocialPresence(string guidToken, TWS_Constants.ETWSState state, string status) {
            CSocialContact item = null;
            if (socialContactItems.ContainsKey(guidToken)) {
                item = socialContactItems[guidToken];
                item.SetSocialPresence(state, status);
            }
        }

        public enum ESocialCOntactType {
            GTALK
        }

        /// <summary>
        /// This and the following methods pass their arguments unchanged to the manager or database
        /// layer and return its result.
        /// </summary>
        public TWS_Database.CResult<TWS_Database.CDocument> TWS_SendSms(string guidToken, string guidContact, string documentGuid, string phoneNbr, string subject, string message, TWS_Constants.EActionPublicStatus publicStatus)
        {
            return CSMSManager.SendSms(guidToken, guidContact, documentGuid, phoneNbr, subject, message, publicStatus);
        }

        /// <summary>
        /// Returns -1 when the token has no user; otherwise it returns SendSmsTest's result.
        /// </summary>
        public int TWS_SendSmsTest(string guidToken, string phoneNbr, string subject, string message)
        {
            if (TWS_Context.CContext.Controllers.Tokens.GetUserByToken(guidToken) == null)
                return -1;
            return CSMSManager.SendSmsTest(phoneNbr, subject, message);
        }

        public List<TWS_Database.CDocument> TWS_GetMyDocuments(string personGuid, string ownerGuid, int page, int lenght, string search)
        {
            return CDocumentManager.GetMyDocuments(personGuid, ownerGuid, page, lenght, search);
        }

        public TWS_Database.CDocument TWS_ImportDocument(TWS_Database.CDocument document)
        {
            return CDocumentManager.ImportDocument(document);
        }

        public TWS_Database.CDocument TWS_CreateDocument(string tokenGuid, string rootGuid, string subject, string text)
        {
            return CDocumentManager.CreateDocument(tokenGuid, rootGuid, subject, text);
        }

        public TWS_Database.CDocument TWS_CreateNewDocument(string userGuid, string personGuid, string rootGuid, TWS_Constants.EActionType type, string subject, string text, string[] Acls)
        {
            return CDocumentManager.CreateNewDocument(userGuid, personGuid, rootGuid, type, subject, text, Acls);
        }

        public List<TWS_Database.CDocument> GetMyDocumentsWithAcls(string userGuid, string personGuid, int page, int lenght, string search)
        {
            return CDocumentManager.GetMyDocumentsWithAcls(userGuid, personGuid, page, lenght, search);
        }

        public List<TWS_Database.CDocument> GetMyDocumentsByTypeWithAcls(string userGuid, string personGuid, int page, int lenght, TWS_Constants.EActionType search)
        {
            return CDocumentManager.GetMyDocumentsByTypeWithAcls(userGuid, personGuid, page, lenght, search);
        }

        public List<TWS_Database.CDocument> GetPersonDocumentsWithAcls(string userGuid, string personGuid, int page, int lenght, string search)
        {
            return CDocumentManager.GetPersonDocumentsWithAcls(userGuid, personGuid, page, lenght, search);
        }

        public List<TWS_Database.CDocument> GetPersonDocumentsByTypeWithAcls(string userGuid, string personGuid, int page, int lenght, TWS_Constants.EActionType search)
        {
            return CDocumentManager.GetPersonDocumentsByTypeWithAcls(userGuid, personGuid, page, lenght, search);
        }

        public List<string> TWS_DeleteCallLog(string userGuid, TWS_Constants.ECallLogType type)
        {
            // Copies the returned sequence into a List for the service response.
            return CDocumentManager.DeleteCallLog(userGuid, type).ToList<string>();
        }

        public String TWS_DeleteDocument(string userGuid, string documentGuid)
        {
            return CDocumentManager.DeleteDocument(userGuid, documentGuid);
        }

        public string TWS_DeleteChildDocument(string userGuid, string documentGuid, string childDocumentGuid)
        {
            return CDocumentManager.DeleteChildDocument(userGuid, documentGuid, childDocumentGuid);
        }

        public String TWS_GetCurrentConversationIdByPersonGuids(string[] personGuids)
        {
            return TWS_Context.CContext.Database.GetCurrentConversationIdByPersonGuids(personGuids);
        }

        public TWS_Database.CResult<TWS_Database.CDocument> TWS_SaveDocument(TWS_Database.CDocument doc)
        { 
            return CDocumentManager.SaveDocument(doc);
        }

        public TWS_Database.CDocument TWS_GetDocument(string userGuid, string documentGuid)
        {
            return CDocumentManager.GetDocument(userGuid, documentGuid);
        }
    }
}
