/*
 * Tests the ValnoVia document API: roots and children, who may read, save and delete, paging and
 * search order, lists built from Acls, call-log deletion and finding the current conversation.
 * Documents come either from the token-based TWS_CreateDocument or from Import, which sets owner,
 * type, subject, CreateOn and Acls and passes the document to TWS_ImportDocument, so each test can
 * fix its newest-first order.
 */
using System;
using System.Linq;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace ValnoVia.Tests
{
    public class DocumentsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test has fresh me and other guids
        /// and sees no documents owned by another test's users.
        /// </summary>
        private readonly ValnoVia service = TestEnvironment.Service();
        private readonly string me = TestEnvironment.NewGuid();
        private readonly string other = TestEnvironment.NewGuid();

        private CDocument Import(string owner, EActionType type, string subject, DateTime createOn, params string[] acls)
        {
            CDocument document = new CDocument();
            document.OwnerGuid = owner;
            document.ActionType = type;
            document.Subject = subject;
            document.CreateOn = createOn;
            document.Acls.AddRange(acls);
            return service.TWS_ImportDocument(document);
        }

        [Fact]
        public void CreateDocumentMakesARootOrAChildOfItsRoot()
        {
            CContact user;
            string token = TestEnvironment.SeedUser(out user);

            CDocument root = service.TWS_CreateDocument(token, null, "root", "text");
            CDocument child = service.TWS_CreateDocument(token, root.Guid, "child", "text");

            // A root is its own root and its Acls hold only the creating user; a child takes the
            // Guid of the document it was created under as its RootGuid.
            Assert.Equal(root.Guid, root.RootGuid);
            Assert.Equal(new[] { user.Guid }, root.Acls);
            Assert.Equal(root.Guid, child.RootGuid);
            Assert.Equal(child.Guid, service.TWS_GetDocument(user.Guid, root.Guid).ChildDocuments.Single().Guid);
            Assert.Null(service.TWS_CreateDocument("unknown", null, "s", "t"));
        }

        [Fact]
        public void GetDocumentAnswersOnlyTheOwnerAndTheAcls()
        {
            CDocument document = service.TWS_CreateNewDocument(me, other, null, EActionType.DOCUMENT, "s", "t", new[] { other });

            Assert.Equal(document.Guid, service.TWS_GetDocument(other, document.Guid).Guid);
            Assert.Equal(document.Guid, service.TWS_GetDocument(me, document.Guid).Guid);
            Assert.Null(service.TWS_GetDocument(TestEnvironment.NewGuid(), document.Guid));
        }

        [Fact]
        public void GetMyDocumentsPagesNewestFirstAndSearchesWithoutCase()
        {
            DateTime now = DateTime.UtcNow;
            Import(me, EActionType.DOCUMENT, "Alpha", now.AddMinutes(-3));
            Import(me, EActionType.DOCUMENT, "beta", now.AddMinutes(-1));
            Import(me, EActionType.DOCUMENT, "ALPHA two", now.AddMinutes(-2));
            Import(other, EActionType.DOCUMENT, "alpha of another", now);

            // Newest first, my documents are beta (-1 min), ALPHA two (-2) and Alpha (-3), and
            // other's document never shows. With size 2, page 0 gives two and page 1 gives Alpha,
            // so the third argument counts pages; an empty or null search filters nothing, and
            // alpha matches both ALPHA subjects whatever the case.
            Assert.Equal(new[] { "beta", "ALPHA two" }, service.TWS_GetMyDocuments(null, me, 0, 2, "").Select(d => d.Subject));
            Assert.Equal(new[] { "Alpha" }, service.TWS_GetMyDocuments(null, me, 1, 2, null).Select(d => d.Subject));
            Assert.Equal(new[] { "ALPHA two", "Alpha" }, service.TWS_GetMyDocuments(null, me, 0, 10, "alpha").Select(d => d.Subject));
        }

        [Fact]
        public void AclListsFollowTheirRules()
        {
            DateTime now = DateTime.UtcNow;
            Import(me, EActionType.DOCUMENT, "mine", now.AddMinutes(-2), me);
            Import(other, EActionType.SMS, "shared", now.AddMinutes(-1), other, me);
            Import(other, EActionType.SMS, "others", now, other);

            // mine lists me, shared lists other and me, others lists only other. For me alone the
            // answer is shared then mine; adding other brings in others; SMS leaves only shared;
            // the person lists expect only shared, the one naming both, so DOCUMENT leaves
            // nothing.
            Assert.Equal(new[] { "shared", "mine" }, service.GetMyDocumentsWithAcls(me, null, 0, 10, "").Select(d => d.Subject));
            Assert.Equal(new[] { "others", "shared", "mine" }, service.GetMyDocumentsWithAcls(me, other, 0, 10, "").Select(d => d.Subject));
            Assert.Equal(new[] { "shared" }, service.GetMyDocumentsByTypeWithAcls(me, null, 0, 10, EActionType.SMS).Select(d => d.Subject));
            Assert.Equal(new[] { "shared" }, service.GetPersonDocumentsWithAcls(me, other, 0, 10, "").Select(d => d.Subject));
            Assert.Empty(service.GetPersonDocumentsByTypeWithAcls(me, other, 0, 10, EActionType.DOCUMENT));
        }

        [Fact]
        public void SaveDocumentStoresOrAnswersAnError()
        {
            CDocument document = Import(me, EActionType.DOCUMENT, "before", DateTime.UtcNow);
            document.Subject = "after";

            Assert.Equal("after", service.TWS_SaveDocument(document).Result.Subject);
            Assert.Equal("after", service.TWS_GetDocument(me, document.Guid).Subject);
            // A null document gives a result carrying an ErrorMessage instead of throwing.
            Assert.NotNull(service.TWS_SaveDocument(null).ErrorMessage);
        }

        [Fact]
        public void DeletesRemoveOnlyWhatIsTheUsers()
        {
            CDocument root = service.TWS_CreateNewDocument(me, null, null, EActionType.DOCUMENT, "root", "t", new string[0]);
            CDocument child = service.TWS_CreateNewDocument(me, null, root.Guid, EActionType.DOCUMENT, "child", "t", new string[0]);

            // Deletes asked by other return null and leave the documents; a delete by me returns
            // the removed Guid, and the child also leaves the root's ChildDocuments.
            Assert.Null(service.TWS_DeleteChildDocument(other, root.Guid, child.Guid));
            Assert.Equal(child.Guid, service.TWS_DeleteChildDocument(me, root.Guid, child.Guid));
            Assert.Empty(service.TWS_GetDocument(me, root.Guid).ChildDocuments);
            Assert.Null(service.TWS_DeleteDocument(other, root.Guid));
            Assert.Equal(root.Guid, service.TWS_DeleteDocument(me, root.Guid));
            Assert.Null(service.TWS_GetDocument(me, root.Guid));
        }

        [Fact]
        public void DeleteCallLogRemovesOneKindOfCall()
        {
            // CallType is set after the import and stored by a second save. Deleting MISSED
            // returns only the missed call; ALL then returns just incoming, because missed is
            // already gone.
            CDocument missed = Import(me, EActionType.CALL, "missed", DateTime.UtcNow);
            missed.CallType = ECallLogType.MISSED;
            service.TWS_SaveDocument(missed);
            CDocument incoming = Import(me, EActionType.CALL, "incoming", DateTime.UtcNow);
            incoming.CallType = ECallLogType.INCOMING;
            service.TWS_SaveDocument(incoming);

            Assert.Equal(new[] { missed.Guid }, service.TWS_DeleteCallLog(me, ECallLogType.MISSED));
            Assert.NotNull(service.TWS_GetDocument(me, incoming.Guid));
            Assert.Equal(new[] { incoming.Guid }, service.TWS_DeleteCallLog(me, ECallLogType.ALL));
        }

        [Fact]
        public void CurrentConversationIsFoundByItsPersonsInAnyOrder()
        {
            Import(me, EActionType.CONVERSATION, "old", DateTime.UtcNow.AddMinutes(-1), me, other);
            CDocument newest = Import(me, EActionType.CONVERSATION, "new", DateTime.UtcNow, me, other);

            // The newer of two conversations with the same persons is found although the guids
            // come in another order; a list naming only me matches neither.
            Assert.Equal(newest.Guid, service.TWS_GetCurrentConversationIdByPersonGuids(new[] { other, me }));
            Assert.Null(service.TWS_GetCurrentConversationIdByPersonGuids(new[] { me }));
        }
    }
}
