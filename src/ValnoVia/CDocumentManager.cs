/*
 * Stores and finds CDocument records through CContext.Database and decides access from the owner,
 * the addressee (ToGuid) and the Acls list. The list methods each build a predicate and pass it to
 * Page, which filters, sorts and slices the results. Children made by CreateNewDocument are stored
 * only inside their root's ChildDocuments, and the root is saved whole. For that reason
 * DeleteChildDocument edits the embedded list and saves the root again, while DeleteDocument
 * removes a whole record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Logger;

namespace ValnoVia
{
    /// <summary>
    /// Document operations of the ValnoVia contract. Lists answer root documents, newest first,
    /// page (from 0) of lenght documents.
    /// </summary>
    public static class CDocumentManager
    {
        public static List<CDocument> GetMyDocuments(string personGuid, string ownerGuid, int page, int lenght, string search)
        {
            // A null ownerGuid or personGuid matches nothing, through Same, so passing only one of
            // them still works.
            return Page(d => (Same(d.OwnerGuid, ownerGuid) || Same(d.ToGuid, personGuid)) && Matches(d, search), page, lenght);
        }

        public static List<CDocument> GetMyDocumentsWithAcls(string userGuid, string personGuid, int page, int lenght, string search)
        {
            // The owner needs no separate check here, because CreateNewDocument always puts the
            // owner in Acls.
            return Page(d => (Sees(d, userGuid) || Sees(d, personGuid)) && Matches(d, search), page, lenght);
        }

        public static List<CDocument> GetMyDocumentsByTypeWithAcls(string userGuid, string personGuid, int page, int lenght, EActionType search)
        {
            // Filters on the exact action type and applies no text search.
            return Page(d => (Sees(d, userGuid) || Sees(d, personGuid)) && d.ActionType == search, page, lenght);
        }

        public static List<CDocument> GetPersonDocumentsWithAcls(string userGuid, string personGuid, int page, int lenght, string search)
        {
            // The user must be in Acls, and the person must be the owner, the addressee or in
            // Acls.
            return Page(d => Sees(d, userGuid) && Concerns(d, personGuid) && Matches(d, search), page, lenght);
        }

        public static List<CDocument> GetPersonDocumentsByTypeWithAcls(string userGuid, string personGuid, int page, int lenght, EActionType search)
        {
            return Page(d => Sees(d, userGuid) && Concerns(d, personGuid) && d.ActionType == search, page, lenght);
        }

        public static CDocument ImportDocument(CDocument document)
        {
            // Saves the document as given, with no owner or Acls check.
            CContext.Database.Save<CDocument>(document);
            return document;
        }

        public static CDocument CreateDocument(string tokenGuid, string rootGuid, string subject, string text)
        {
            // An unknown token gives null and creates nothing.
            CContact user = CContext.Controllers.Tokens.GetUserByToken(tokenGuid);
            if (user == null)
            {
                return null;
            }
            // The document has no addressee, and only the creator is in its Acls.
            return CreateNewDocument(user.Guid, null, rootGuid, EActionType.DOCUMENT, subject, text, new string[0]);
        }

        /// <summary>
        /// A new document of the user, seen by the Acls and its owner: the child of the stored
        /// document rootGuid names, or a root document.
        /// </summary>
        public static CDocument CreateNewDocument(string userGuid, string personGuid, string rootGuid, EActionType type, string subject, string text, string[] Acls)
        {
            CDocument document = new CDocument();
            document.OwnerGuid = userGuid;
            document.ToGuid = personGuid;
            document.ActionType = type;
            document.Subject = subject;
            document.Text = text;
            document.CreateOn = DateTime.Now;
            // A null Acls counts as empty, and Union drops duplicates. For example, Acls
            // {"a","b","a"} and user "u" give a, b, u.
            document.Acls.AddRange((Acls ?? new string[0]).Union(new string[] { userGuid }));

            // An empty rootGuid, or one that finds no stored document, makes a stand-alone
            // document saved as its own record.
            CDocument rootDocument = string.IsNullOrEmpty(rootGuid) ? null : Find(rootGuid);
            if (rootDocument == null)
            {
                CContext.Database.Save<CDocument>(document);
                return document;
            }
            // The child never goes through Save itself, so its Guid is generated here, with the
            // root as the container.
            document.Guid = (string)new CGuidGenerator().GenerateId(rootDocument, document);
            document.RootGuid = rootDocument.RootGuid;
            if (rootDocument.ChildDocuments == null)
            {
                rootDocument.ChildDocuments = new List<CDocument>();
            }
            rootDocument.ChildDocuments.Add(document);
            // The child is written only as part of the rewritten root. The child is returned but
            // has no record of its own.
            CContext.Database.Save<CDocument>(rootDocument);
            return document;
        }

        public static CDocument GetDocument(string userGuid, string documentGuid)
        {
            CDocument document = Find(documentGuid);
            // Access is granted to the owner or to anyone in Acls. Otherwise the method gives
            // null, the same as for a missing document.
            if (document != null && (document.OwnerGuid == userGuid || Sees(document, userGuid)))
            {
                return document;
            }
            return null;
        }

        public static CResult<CDocument> SaveDocument(CDocument doc)
        {
            CResult<CDocument> result = new CResult<CDocument>();
            // Failures come back as ErrorMessage, with Result left unset, and are not thrown.
            if (doc == null)
            {
                result.ErrorMessage = "No document";
                return result;
            }
            try
            {
                CContext.Database.Save<CDocument>(doc);
                result.Result = doc;
            }
            catch (Exception ex)
            {
                // Storage exceptions are logged and turned into the message.
                CLogger.Error(ex);
                result.ErrorMessage = ex.Message;
            }
            return result;
        }

        public static string DeleteDocument(string userGuid, string documentGuid)
        {
            CDocument document = Find(documentGuid);
            // Only the owner can delete. A missing document and a document owned by someone else
            // both give null.
            if (document == null || document.OwnerGuid != userGuid)
            {
                return null;
            }
            // Removing the record also removes any children embedded in it.
            CContext.Database.Remove<CDocument>(document.Guid);
            return document.Guid;
        }

        public static string DeleteChildDocument(string userGuid, string documentGuid, string childDocumentGuid)
        {
            // Goes through GetDocument, so anyone who can see the root, not only its owner, can
            // remove a child.
            CDocument rootDocument = GetDocument(userGuid, documentGuid);
            CDocument child = rootDocument == null || rootDocument.ChildDocuments == null ? null : rootDocument.ChildDocuments.FirstOrDefault(c => c.Guid == childDocumentGuid);
            if (child == null)
            {
                return null;
            }
            rootDocument.ChildDocuments.Remove(child);
            CContext.Database.Save<CDocument>(rootDocument);
            return child.Guid;
        }

        /// <summary>
        /// Deletes the user's call-log documents of that kind, or of every kind for ALL.
        /// </summary>
        public static IEnumerable<string> DeleteCallLog(string userGuid, ECallLogType type)
        {
            // The Guids are collected into a list before any removal, so the removals run over a
            // fixed set. ALL skips the CallType test.
            List<string> guids = CContext.Database.Queryable<CDocument>()
                .Where(d => d.OwnerGuid == userGuid && d.ActionType == EActionType.CALL && (type == ECallLogType.ALL || d.CallType == type))
                .Select(d => d.Guid).ToList();
            foreach (string guid in guids)
            {
                CContext.Database.Remove<CDocument>(guid);
            }
            return guids;
        }

        private static CDocument Find(string documentGuid)
        {
            // Gives null when no stored document has that Guid.
            return CContext.Database.Queryable<CDocument>().FirstOrDefault(d => d.Guid == documentGuid);
        }

        private static List<CDocument> Page(Func<CDocument, bool> rule, int page, int lenght)
        {
            // AsEnumerable makes the predicate run in memory over every stored document. For
            // example, page 2 with lenght 10 skips the 20 newest matches and returns the next 10.
            // A lenght of 0 returns an empty list.
            return CContext.Database.Queryable<CDocument>().AsEnumerable().Where(rule).OrderByDescending(d => d.CreateOn).Skip(page * lenght).Take(lenght).ToList();
        }

        private static bool Sees(CDocument document, string guid)
        {
            // A document with a null Acls is visible to no one through this test.
            return document.Acls != null && document.Acls.Contains(guid);
        }

        private static bool Concerns(CDocument document, string personGuid)
        {
            return Same(document.OwnerGuid, personGuid) || Same(document.ToGuid, personGuid) || Sees(document, personGuid);
        }

        /// <summary>
        /// A missing guid names no one.
        /// </summary>
        private static bool Same(string value, string guid)
        {
            // Same(null, null) is false, so a null guid matches no document.
            return guid != null && value == guid;
        }

        private static bool Matches(CDocument document, string search)
        {
            // An empty or null search matches every document. Otherwise the search is a
            // case-insensitive substring test on Subject or Text, where null fields count as
            // empty.
            return string.IsNullOrEmpty(search) || (document.Subject ?? "").IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0 || (document.Text ?? "").IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
