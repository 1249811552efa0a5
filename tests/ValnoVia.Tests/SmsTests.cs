/*
 * Tests SMS sending for a user whose domain has an SMS provider and a dialing plan with country
 * code 33. The constructor seeds that state for each test. The tests check the stored document,
 * its ACL and notification, replies added as children of a root document, refused sends that store
 * nothing, delivery updates by SMS id, and the numeric answers of TWS_SendSmsTest.
 */
using System.Linq;
using System.Net;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace ValnoVia.Tests
{
    public class SmsTests
    {
        private readonly ValnoVia service = TestEnvironment.Service();
        private readonly CContact user;
        private readonly CContact contact = new CContact();
        private readonly string token;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own user, domain,
        /// provider and contact.
        /// </summary>
        public SmsTests()
        {
            token = TestEnvironment.SeedUser(out user);
            CSmsProvider provider = new CSmsProvider();
            provider.DomainGuid = user.DomainGuid;
            // The provider password is saved only in the encrypted form that
            // TestEnvironment.Encrypt makes with the key test-key.
            provider.Password = TestEnvironment.Encrypt("ACCOUNT42", "test-key");
            CContext.Database.Save(provider);
            CDialingPlan plan = new CDialingPlan();
            plan.DomainGuid = user.DomainGuid;
            plan.CountryCode = "33";
            CContext.Database.Save(plan);
            contact.Lastname = "Durand";
            contact.UserInfos = new CUserInfos();
            contact.UserInfos.Username = "paul";
            CContext.Database.Save(contact);
        }

        [Fact]
        public void SendSmsStoresTheDocumentAndNotifies()
        {
            // The number is given with spaces and the send still succeeds with status W0.
            CDocument document = service.TWS_SendSms(token, contact.Guid, null, "06 12 34 56 78", "Hi", "hello", EActionPublicStatus.PUBLIC).Result;

            Assert.Equal("W0", document.Sms.statusCode);
            // The ACL holds the sender and then the recipient, while the notification goes to the
            // contact alone.
            Assert.Equal(new[] { user.Guid, contact.Guid }, document.Acls);
            Assert.Equal("Durand", CContext.Database.Queryable<CDocument>().Single(d => d.Guid == document.Guid).ToLastName);
            Assert.Equal(new[] { contact.Guid }, CContext.Database.Queryable<CNotification>().Single(n => n.DocumentGuid == document.Guid).Recipients);
        }

        [Fact]
        public void SendSmsToADocumentAddsAChildAndAnswersTheRoot()
        {
            CDocument root = service.TWS_SendSms(token, contact.Guid, null, "0612345678", "", "first", EActionPublicStatus.PUBLIC).Result;

            // Passing the root's Guid makes this send a reply: the answer is the root document
            // itself, now holding the reply as its only child.
            CDocument answer = service.TWS_SendSms(token, contact.Guid, root.Guid, "0612345678", "", "second", EActionPublicStatus.PUBLIC).Result;

            Assert.Equal(root.Guid, answer.Guid);
            Assert.Equal(root.Guid, answer.ChildDocuments.Single().RootGuid);
            Assert.Equal("second", CContext.Database.Queryable<CDocument>().Single(d => d.Guid == root.Guid).ChildDocuments.Single().Text);
        }

        [Fact]
        public void RefusedNumberOrMissingProviderStoresNothing()
        {
            // Counted before both calls, so the last assert shows that neither refused send saved
            // a document.
            int documents = CContext.Database.Queryable<CDocument>().Count();
            CResult<CDocument> refused = service.TWS_SendSms(token, contact.Guid, null, "not a number", "", "m", EActionPublicStatus.PUBLIC);
            CContact alone;
            // A freshly seeded user sits in a new domain that has no SMS provider.
            CResult<CDocument> noProvider = service.TWS_SendSms(TestEnvironment.SeedUser(out alone), null, null, "0612345678", "", "m", EActionPublicStatus.PUBLIC);

            Assert.Null(refused.Result);
            Assert.Equal("SMS Sent from server failed", refused.ErrorMessage);
            Assert.Null(noProvider.Result);
            Assert.Equal("SMS Sent from server failed", noProvider.ErrorMessage);
            Assert.Equal(documents, CContext.Database.Queryable<CDocument>().Count());
        }

        [Fact]
        public void UpdateStoresTheDeliveredStateOfAChildSms()
        {
            CDocument root = service.TWS_SendSms(token, contact.Guid, null, "0612345678", "", "first", EActionPublicStatus.PUBLIC).Result;
            string smsId = service.TWS_SendSms(token, contact.Guid, root.Guid, "0612345678", "", "second", EActionPublicStatus.PUBLIC).Result.ChildDocuments.Single().Sms.smsId;

            // Updating by the child's smsId must mark only that child delivered (D0) and leave the
            // root at W0; the unknown id 999999 must change nothing and not throw.
            new CSmsNotifications().update(smsId);
            new CSmsNotifications().update("999999");

            CDocument stored = CContext.Database.Queryable<CDocument>().Single(d => d.Guid == root.Guid);
            Assert.Equal("W0", stored.Sms.statusCode);
            Assert.Equal("D0", stored.ChildDocuments.Single().Sms.statusCode);
        }

        [Fact]
        public void SendSmsTestAnswersZeroToAUserOnly()
        {
            // DefaultWebProxy is process-wide: pointing it at port 18090 sends outgoing HTTP to
            // the SMS gateway that TestEnvironment starts, and the finally block resets it for the
            // other tests.
            WebRequest.DefaultWebProxy = new WebProxy("http://localhost:18090/");
            try
            {
                Assert.Equal(0, service.TWS_SendSmsTest(token, "+33612345678", "s", "m"));
                // An empty number still answers 0 for a known user; only the unknown token gives
                // -1.
                Assert.Equal(0, service.TWS_SendSmsTest(token, "", "s", "m"));
                Assert.Equal(-1, service.TWS_SendSmsTest("unknown", "+33612345678", "s", "m"));
            }
            finally
            {
                WebRequest.DefaultWebProxy = null;
            }
        }
    }
}
