/*
 * Declares a WCF contract with one GET operation that receives an sms id as a string and returns
 * nothing.
 */
namespace ValnoVia {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    
    /// <summary>
    /// Notifications Interface
    /// </summary>
    [ServiceContract]
    public interface ISmsNotifications
    {
        [OperationContract]
        [WebInvoke(Method = "GET")]
        void update(string smsid);
    }
}
