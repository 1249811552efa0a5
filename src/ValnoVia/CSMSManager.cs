/*
 * Sends SMS messages through the ecoSms SOAP client, records each accepted message as a CDocument,
 * and later refreshes that message's stored status code. SendSms resolves the caller from a token,
 * finds the CSmsProvider for the caller's domain, and sends the text. When the service accepts it,
 * SendSms saves either a standalone document or a child of an existing root document, then raises
 * a notification. CSmsNotifications.update later finds the document holding a given SMS id and
 * writes the provider's current status code back into it. Both paths decrypt the same per-domain
 * provider password and send it as the request code.
 */
using System;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Web.Services;
using System.ServiceModel.Web;
using System.Web.Services.Protocols;
using System.Collections.Generic;

using TWS_Logger;
using TWS_Context;
using TWS_Factory;
using TWS_Constants;
using TWS_Database;

using MongoDB.Bson;
using MongoDB.Bson.IO;
using System.Xml;


namespace ValnoVia
{
    public class CSmsNotifications : ISmsNotifications
    {
        /// <summary>
        /// Scans every stored root document, since the SMS may sit on the root or on one of its
        /// embedded children. The loop does not stop at the first hit, so each root holding a
        /// matching SMS is refreshed.
        /// </summary>
        public void update(string smsid)
        {
            CLogger.Info("CActionsManager->CSmsNotifications() smsId", smsid);

            ecoSms sendSms = new ecoSms();
            foreach (CDocument rootDocument in CContext.Database.Queryable<CDocument>().ToList())
            {
                // Puts the root ahead of its children and takes the first entry whose Sms.smsId
                // equals smsid. A null ChildDocuments list is replaced by an empty one, so a root
                // without children is still checked.
                CDocument smsDocument = new CDocument[] { rootDocument }.Concat(rootDocument.ChildDocuments ?? new List<CDocument>()).FirstOrDefault(d => d.Sms != null && d.Sms.smsId == smsid);
                if (smsDocument != null)
                {
                    CContact owner = CContext.Controllers.Contacts.GetPerson(null, smsDocument.OwnerGuid);
                    var provider = CContext.Database.Queryable<CSmsProvider>().FirstOrDefault(u => u.DomainGuid == owner.DomainGuid);
                    smsStatusRequestType request = new smsStatusRequestType();
                    request.code = CHelps.Uncrypt(provider.Password);
                    // The service takes numeric ids, so a non-numeric smsid throws FormatException
                    // here, and this method does not catch it.
                    request.sms_id = new int[] { int.Parse(smsid) };

                    smsStatusResponseType response = sendSms.smsStatus(request);
                    // Only the first status entry is read, because the request asks about exactly
                    // one id.
                    smsDocument.Sms.statusCode = response.smsStatus[0].status.code;
                    // The matched document may be a child embedded in rootDocument, so saving the
                    // root persists the new status code.
                    CContext.Database.Save<CDocument>(rootDocument);
                }
            }
        }
    }
             

    public class CSMSManager
    {

        /// <summary>
        /// Returns a CResult whose ErrorMessage is set on failure. An unknown token returns an
        /// empty result with neither Result nor ErrorMessage set.
        /// </summary>
        public static CResult<CDocument> SendSms(string tokenGuid, string guidContact, string documentGuid, string phoneNbr, string subject, string message, EActionPublicStatus publicStatus)
        {
            CResult<CDocument> result = new CResult<CDocument>();

            try
            {
                var user = CContext.Controllers.Tokens.GetUserByToken(tokenGuid);
                if (user != null)
                {
                    CLogger.Info("CActionsManager->SendSMS() - user={0}, contactPhone={1}", user.Firstname, phoneNbr);

                    var provider = CContext.Database.Queryable<CSmsProvider>().FirstOrDefault(u => u.DomainGuid == user.DomainGuid);
                    if (provider != null) 
                    {
                        // Normalizes the number against the user's domain dialing plan for the
                        // provider request. The document still stores the raw phoneNbr.
                        string numberE164 = CContext.Controllers.DialingPlan.NormlizeNumberForSms(user.DomainGuid, phoneNbr);
                        string newMessage = message;
                        // A subject is prefixed to the text that is sent. For example, subject
                        // "Hi" and message "Call me" produce "Hi : Call me". The stored document
                        // keeps subject and message apart.
                        if (!string.IsNullOrEmpty(subject))
                        {
                            newMessage = subject + " : " + newMessage;
                        }

                        string codeSend = CHelps.Uncrypt(provider.Password);

                        ecoSms sendSms = new ecoSms();
                        smsSendRequestType request = new smsSendRequestType();
                        request.code = codeSend;
                        request.sms = newMessage;
                        request.mobile = new string[1];
                        request.mobile[0] = numberE164;

                        smsStatusResponseType response = sendSms.smsSend(request);
                        // Only the status code "W0" is treated as accepted. Any other code skips
                        // storage and reports a failure.
                        if (response.smsStatus[0].status.code == "W0")
                        {
                            CContact userContact = CContext.Controllers.Contacts.GetPerson(user.Guid, guidContact);
                                    
                            CSMS newSms = new CSMS();
                            newSms.sentOn = DateTime.Now;
                            newSms.ToNumber = phoneNbr;
                            newSms.smsId = response.smsStatus[0].sms_id.ToString();
                            newSms.statusCode = response.smsStatus[0].status.code;
                            
                            CDocument newDoc = new CDocument();
                            newDoc.OwnerGuid = user.Guid;
                            newDoc.CreateOn = DateTime.Now;
                            newDoc.ActionType = EActionType.SMS;
                            newDoc.Subject = subject;
                            newDoc.Text = message;
                            newDoc.ToGuid = guidContact;
                            if (userContact != null)
                            { 
                                newDoc.ToLastName = userContact.Lastname;
                                newDoc.ToFirstName = userContact.Firstname;
                                newDoc.ToPicture = userContact.Picture;
                            }
                            newDoc.Sms = newSms;
                     
                            // The sender always gets access. The contact is added only when it has
                            // a username, so contacts without an account are left out.
                            newDoc.Acls = new List<string>();
                            newDoc.Acls.Add(user.Guid);
                            if ((userContact != null) && (userContact.UserInfos != null) && (!string.IsNullOrEmpty(userContact.UserInfos.Username)))
                            {
                                newDoc.Acls.Add(userContact.Guid);
                            }

                            // An empty documentGuid starts a new thread, and result.Result is the
                            // new document. Otherwise the SMS becomes a child of the named root,
                            // and result.Result is that root.
                            if (string.IsNullOrEmpty(documentGuid))
                            {
                                CContext.Database.Save<CDocument>(newDoc);
                                result.Result = newDoc;

                                var notif = CContext.Controllers.Notifications.CreateNotificationFromDocument(newDoc, null);
                                CContext.Controllers.Notifications.SendNotification(notif);
                            }
                            else
                            {
                                var rootDocument = CContext.Database.Queryable<CDocument>().Where(d => d.Guid == documentGuid).FirstOrDefault();
                                if (rootDocument != null)
                                {
                                    if (rootDocument.ChildDocuments == null)
                                    {
                                        rootDocument.ChildDocuments = new List<CDocument>();
                                    }
                                    rootDocument.ChildDocuments.Add(newDoc);
                                    // Copies the root's own RootGuid rather than its Guid, so the
                                    // child points to the same top-level thread as its parent.
                                    newDoc.RootGuid = rootDocument.RootGuid;

                                    CContext.Database.Save<CDocument>(rootDocument);

                                    var notif = CContext.Controllers.Notifications.CreateNotificationFromDocument(newDoc, rootDocument.RootGuid);
                                    CContext.Controllers.Notifications.SendNotification(notif);

                                    result.Result = rootDocument;
                                }
                                else
                                {
                                    // At this point the SMS has already been sent, but no document
                                    // records it.
                                    result.ErrorMessage = "Document not found";
                                }
                            }
                                    
                        }
                        else
                        {
                            result.ErrorMessage = "SMS Sent from server failed";
                        }
                    }
                    else
                    {
                        // A missing provider reports the same message as a rejected send.
                        result.ErrorMessage = "SMS Sent from server failed";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from the token lookup, the SOAP call or the database,
                // becomes the error message instead of propagating.
                result.ErrorMessage = ex.Message;
            }
            return result;
        }


        /// <summary>
        /// Sends one message over a plain HTTP GET and prints the XML reply to the console. Unlike
        /// SendSms, it joins subject and message with ":" and no spaces.
        /// </summary>
        public static int SendSmsTest(string phoneNbr, string subject, string message)
        {
            // Number (E-164 international format)
            string to = phoneNbr;

            // Message content
            string content = subject + ":" + message;

            // SMS gateway client identifier
            string id = "YOUR_CLIENT_ID"; 

            // To send a text message to a mobile phone
            string url = "http://sms.alpha.orange-api.net/sms/sendSMS.xml?id=" + id +
                                                        "&to=" + Uri.EscapeDataString(to) + "&content=" + Uri.EscapeDataString(content);
       
            string s;
            using (WebClient client = new WebClient())
            {
                s = client.DownloadString(url);
            }
      
            Console.WriteLine("Result : " + s);

            System.Xml.XmlDocument xml = new System.Xml.XmlDocument();     
            // Clearing the resolver stops LoadXml from fetching external DTDs or entities named in
            // the reply.
            xml.XmlResolver = null;
            xml.LoadXml(s);
           
            // GetElementsByTagName returns an empty list when the element is absent, so indexing
            // [0] then throws NullReferenceException.
            Console.WriteLine("Status code : " + xml.GetElementsByTagName("status_code")[0].InnerText);
            Console.WriteLine("Status message : " + xml.GetElementsByTagName("status_msg")[0].InnerText);
        
     
            // Always returns 0. The outcome appears only in the console output.
            return 0;
        }

    }
}
