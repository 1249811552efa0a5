/*
 * Declares two WCF service contracts whose operations are exposed over HTTP through WebInvoke
 * attributes. The interfaces hold no state or logic, so every result comes from the class that
 * implements them. Most operations use GET and take plain values such as guids, page numbers and
 * enum values. The four POST operations carry a document, a guid array or an Acls array, which has
 * to travel in the request body.
 */
namespace ValnoVia {
    using System.Collections.Generic;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    /// <summary>
    /// Collaboration Interface
    /// </summary>
    [ServiceContract]
    public interface ICollaborationWebSvc
    {
        /// <summary>
        /// Insert a document.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET")]
        void InsertDocument();

        /// <summary>
        /// Find a document with a specific Acl
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET")]
        int FindDocuments(string Acl);
    }

    /// <summary>
    /// Social collaboration Interface
    /// </summary>
    [ServiceContract]
    public interface ISocialCollaborationWebSvc
    {
        /// <summary>
        /// Takes the state as a TWS_Constants.ETWSState enum value together with a free-text
        /// status, so a GET caller must pass a name that enum accepts.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET")]
        bool TWS_ConnectToSocialNetwork(string guidToken, string infoGuid, TWS_Constants.ETWSState state, string status);

        [OperationContract]
        [WebInvoke(Method = "GET")]
        void TWS_DisconnectFromSocialNetwork(string guidToken, string infoGuid);

        [OperationContract]
        [WebInvoke(Method = "GET")]
        void TWS_StartSocialChat(string guidToken, string roomId, string rtmpUrl, string email);

        [OperationContract]
        [WebInvoke(Method = "GET")]
        void TWS_StopSocialChat(string guidToken, string roomId);

        [OperationContract]
        [WebInvoke(Method = "GET")]
        void TWS_SetSocialPresence(string guidToken, TWS_Constants.ETWSState state, string status);

        /// <summary>
        /// Wraps its TWS_Database.CDocument in a CResult, unlike TWS_SendSmsTest, which takes no
        /// contact, document or publicStatus and returns only an int.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET")]
        TWS_Database.CResult<TWS_Database.CDocument> TWS_SendSms(string guidToken, string guidContact, string documentGuid, string phoneNbr, string subject, string message, TWS_Constants.EActionPublicStatus publicStatus);

        [OperationContract]
        [WebInvoke(Method = "GET")]
        int TWS_SendSmsTest(string guidToken, string phoneNbr, string subject, string message);

        /// <summary>
        /// The paged reads share one shape: a user guid, a second owner or person guid, page,
        /// lenght and a filter. The ByType variants filter by an EActionType value instead of a
        /// search string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET")]
        List<TWS_Database.CDocument> TWS_GetMyDocuments(string userGuid, string ownerGuid, int page, int lenght, string search);

        [OperationContract]
        [WebInvoke(Method = "GET")]
        List<TWS_Database.CDocument> GetMyDocumentsWithAcls(string userGuid, string personGuid, int page, int lenght, string search);

        [OperationContract]
        [WebInvoke(Method = "GET")]
        List<TWS_Database.CDocument> GetMyDocumentsByTypeWithAcls(string userGuid, string personGuid, int page, int lenght, TWS_Constants.EActionType search);

        [OperationContract]
        [WebInvoke(Method = "GET")]
        List<TWS_Database.CDocument> GetPersonDocumentsWithAcls(string userGuid, string personGuid, int page, int lenght, string search);

        [OperationContract]
        [WebInvoke(Method = "GET")]
        List<TWS_Database.CDocument> GetPersonDocumentsByTypeWithAcls(string userGuid, string personGuid, int page, int lenght, TWS_Constants.EActionType search);

        /// <summary>
        /// POST with a single complex parameter, so the CDocument is read from the request body
        /// rather than the query string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST")]
        TWS_Database.CDocument TWS_ImportDocument(TWS_Database.CDocument document);

        [OperationContract]
        [WebInvoke(Method = "GET")]
        TWS_Database.CDocument TWS_CreateDocument(string tokenGuid, string rootGuid, string subject, string text);

        /// <summary>
        /// The UriTemplate binds every parameter except Acls to the query string, so Acls alone is
        /// read from the POST body. A new parameter must also go into the template, or it too would
        /// be expected in the body, which the default bare body style does not allow.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "TWS_CreateNewDocument?userGuid={userGuid}&personGuid={personGuid}&rootGuid={rootGuid}&type={type}&subject={subject}&text={text}")]
        TWS_Database.CDocument TWS_CreateNewDocument(string userGuid, string personGuid, string rootGuid, TWS_Constants.EActionType type, string subject, string text, string[] Acls);

        /// <summary>
        /// Takes the log kind as an ECallLogType enum and returns a List&lt;string&gt;, while the
        /// delete operations below return a single string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET")]
        List<string> TWS_DeleteCallLog(string userGuid, TWS_Constants.ECallLogType type);

        [OperationContract]
        [WebInvoke(Method = "GET")]
        string TWS_DeleteDocument(string userGuid, string documentGuid);

        [OperationContract]
        [WebInvoke(Method = "GET")]
        string TWS_DeleteChildDocument(string userGuid, string documentGuid, string childDocumentGuid);

        [OperationContract]
        [WebInvoke(Method = "GET")]
        TWS_Database.CDocument TWS_GetDocument(string userGuid, string documentGuid);

        /// <summary>
        /// Uses POST so the personGuids array goes in the body, and returns one string for the
        /// whole set of guids.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST")]
        string TWS_GetCurrentConversationIdByPersonGuids(string[] personGuids);

        /// <summary>
        /// Takes the whole document in the body and wraps the outcome in CResult, as TWS_SendSms
        /// does.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST")]
        TWS_Database.CResult<TWS_Database.CDocument> TWS_SaveDocument(TWS_Database.CDocument doc);
    }
}
