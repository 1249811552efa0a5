/*
 * Tests controller rules through the ValnoVia service and CContext: an unknown token gives no
 * user, a false or empty result and no stored document, SMS numbers are normalised with the
 * domain's dialing plan, and CHelps.Uncrypt reverses TestEnvironment.Encrypt.
 */
using System.Linq;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace ValnoVia.Tests
{
    public class ControllersTests
    {
        [Fact]
        public void UnknownTokenHasNoUser()
        {
            ValnoVia service = TestEnvironment.Service();
            // Counting first lets the test show that the SMS sent with an unknown token stored
            // nothing.
            int documents = CContext.Database.Queryable<CDocument>().Count();

            Assert.False(service.TWS_ConnectToSocialNetwork("unknown", null, ETWSState.ACTIVE, ""));
            CResult<CDocument> result = service.TWS_SendSms("unknown", null, null, "0612345678", "s", "m", EActionPublicStatus.PUBLIC);

            Assert.Null(result.Result);
            Assert.Null(result.ErrorMessage);
            Assert.Equal(documents, CContext.Database.Queryable<CDocument>().Count());
            Assert.Null(CContext.Controllers.Tokens.GetUserByToken(""));
        }

        [Fact]
        public void NumbersAreNormalisedToE164()
        {
            TestEnvironment.Service();
            CDialingPlan plan = new CDialingPlan();
            plan.DomainGuid = TestEnvironment.NewGuid();
            plan.CountryCode = "33";
            CContext.Database.Save(plan);

            // With CountryCode 33, separators are stripped and the leading 0 becomes +33, so 06
            // 12.34-56 78 gives +33612345678; a 00 prefix names the country, so 0044 gives +44,
            // and a + number keeps its own code.
            Assert.Equal("+33612345678", CContext.Controllers.DialingPlan.NormlizeNumberForSms(plan.DomainGuid, "06 12.34-56 78"));
            Assert.Equal("+44612345678", CContext.Controllers.DialingPlan.NormlizeNumberForSms(plan.DomainGuid, "0044 (612) 345678"));
            Assert.Equal("+33612345678", CContext.Controllers.DialingPlan.NormlizeNumberForSms(plan.DomainGuid, "+33 6 12 34 56 78"));
        }

        [Fact]
        public void UncryptReadsAnOpensslValue()
        {
            Assert.Equal("secret code", CHelps.Uncrypt(TestEnvironment.Encrypt("secret code", "a key"), "a key"));
            // The one-argument overload must decrypt a value made with test-key, so that is its
            // key in this environment.
            Assert.Equal("other", CHelps.Uncrypt(TestEnvironment.Encrypt("other", "test-key")));
        }
    }
}
