/*
 * Checks two data paths: one InsertDocument call on the collaboration service must add 20
 * documents under the user entry USRGUID:00A and 10 under the group entry GRPGUID:032, and a
 * CDatabase named Seeded must read the JSON written to test-data/Seeded/<type>.json.
 */
using System.IO;
using System.Linq;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace ValnoVia.Tests
{
    public class CollaborationTests
    {
        [Fact]
        public void InsertDocumentThenFindDocumentsCountsEachAcl()
        {
            TestEnvironment.Service();
            TWS_CCollaborationWebSvc service = new TWS_CCollaborationWebSvc();
            // Counts are taken before the insert so the assertions check only the increase,
            // whatever documents already exist.
            int users = service.FindDocuments("USRGUID:00A");
            int groups = service.FindDocuments("GRPGUID:032");

            service.InsertDocument();

            Assert.Equal(users + 20, service.FindDocuments("USRGUID:00A"));
            Assert.Equal(groups + 10, service.FindDocuments("GRPGUID:032"));
            Assert.Equal(0, service.FindDocuments("nobody"));
        }

        [Fact]
        public void SeededDocumentIsFoundAndNestedMembersMayBeMissing()
        {
            TestEnvironment.Service();
            Directory.CreateDirectory("test-data/Seeded");
            File.WriteAllText("test-data/Seeded/CDocument.json", "{ \"_id\" : \"seed1\", \"Subject\" : \"Seeded\", \"Acls\" : [\"u1\"] }\n");
            File.WriteAllText("test-data/Seeded/CContact.json", "{ \"_id\" : \"c1\", \"Firstname\" : \"NoDirectory\" }\n");
            CDatabase database = new CDatabase("mongodb://localhost", "Seeded");

            Assert.Equal("Seeded", database.Queryable<CDocument>().Single(d => d.Guid == "seed1").Subject);
            // The contact is seeded without DirectoryInfos, and a filter on
            // DirectoryInfos.ExternalKey must then match nothing rather than fail.
            Assert.Empty(database.Queryable<CContact>().Where(c => c.DirectoryInfos.ExternalKey == "x"));
        }
    }
}
