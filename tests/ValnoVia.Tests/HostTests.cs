/*
 * Opens the service on a WCF web host at a fixed localhost port and sends plain HTTP GETs to it,
 * checking the answer for an unknown document and for a page that is not a number.
 */
using System.Net;
using System.ServiceModel.Web;
using Xunit;

namespace ValnoVia.Tests
{
    public class HostTests
    {
        [Fact]
        public void HostAnswersOverHttpAndSurvivesAMalformedRequest()
        {
            TestEnvironment.Service();
            WebServiceHost host = Program.Open(typeof(ValnoVia), typeof(ISocialCollaborationWebSvc), "http://localhost:18080/ValnoVia/");
            try
            {
                WebClient client = new WebClient();
                Assert.Equal("null", client.DownloadString("http://localhost:18080/ValnoVia/TWS_GetDocument?userGuid=a&documentGuid=b"));
                // A page that does not parse gives an empty body, and the next request shows that
                // the same host still serves.
                Assert.Equal("", client.DownloadString("http://localhost:18080/ValnoVia/TWS_GetMyDocuments?userGuid=a&ownerGuid=b&page=x&lenght=2"));
                Assert.Equal("[]", client.DownloadString("http://localhost:18080/ValnoVia/TWS_GetMyDocuments?userGuid=a&ownerGuid=b&page=0&lenght=2"));
            }
            finally
            {
                host.Close();
            }
        }
    }
}
