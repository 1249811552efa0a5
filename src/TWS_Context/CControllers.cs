/*
 * Five controllers, reached as fields of CContext.Controllers, read and write the models through
 * CContext.Database, so both statics must be set before any method here runs. A session token
 * resolves to its user through Tokens.GetUserByToken, which hands off to Contacts.GetPerson, and
 * GetCollaborationInfos builds on that lookup. The contacts controller stamps, deletes, updates
 * presences and touches directories. The dialing plan turns phone numbers into international form,
 * and notifications are built from documents and then stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TWS_Database;

namespace TWS_Context
{
    public class CControllers
    {
        public CTokensController Tokens = new CTokensController();
        public CUserController User = new CUserController();
        public CContactsController Contacts = new CContactsController();
        public CDialingPlanController DialingPlan = new CDialingPlanController();
        public CNotificationsController Notifications = new CNotificationsController();
    }

    public class CTokensController
    {
        /// <summary>
        /// The user a stored token belongs to; null for an unknown or empty token.
        /// </summary>
        public CContact GetUserByToken(string token, bool withInfos = false)
        {
            if (string.IsNullOrEmpty(token))
            {
                return null;
            }
            // The token string is matched against the token's stored Guid, and FirstOrDefault
            // yields null when nothing matches.
            CToken stored = CContext.Database.Queryable<CToken>().FirstOrDefault(t => t.Guid == token);
            if (stored == null)
            {
                return null;
            }
            // The user is fetched as a contact by the token's UserGuid, so a token whose contact
            // is gone also gives null.
            return CContext.Controllers.Contacts.GetPerson(null, stored.UserGuid);
        }
    }

    public class CUserController
    {
        public CCollaborationInfos[] GetCollaborationInfos(string token)
        {
            CContact user = CContext.Controllers.Tokens.GetUserByToken(token);
            if (user == null)
            {
                // An unresolved token gives an empty array rather than null, so callers can
                // enumerate the result without a check.
                return new CCollaborationInfos[0];
            }
            return CContext.Database.Queryable<CCollaborationInfos>().Where(i => i.UserGuid == user.Guid).ToArray();
        }
    }

    public class CContactsController
    {
        public CContact GetPerson(string userGuid, string contactGuid)
        {
            // Only contactGuid filters the query, and a missing contact gives null.
            return CContext.Database.Queryable<CContact>().FirstOrDefault(c => c.Guid == contactGuid);
        }

        public CContact[] GetByDirectory(string ownerGuid, string directoryGuid)
        {
            // Both the owner and the directory must match, and no match gives an empty array.
            return CContext.Database.Queryable<CContact>().Where(c => c.DirectoryInfos.OwnerGuid == ownerGuid && c.DirectoryInfos.DirectoryGuid == directoryGuid).ToArray();
        }

        /// <summary>
        /// Stores the contact stamped with the time of the save, rounded up to the millisecond
        /// that the database keeps, so the stamp is never earlier than the save.
        /// </summary>
        public void Save(CContact contact, bool withIndex)
        {
            // Ticks are cut to whole milliseconds and moved up by one. 123,456,789 ticks gives
            // 12,345 + 1 = 12,346 ms, or 123,460,000 ticks, and an exact 123,450,000 also moves up
            // to 123,460,000.
            contact.UpdatedOn = new DateTime((DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond + 1) * TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
            CContext.Database.Save<CContact>(contact);
        }

        public void Delete(string[] guids, bool withIndex)
        {
            foreach (string guid in guids)
            {
                // Each guid is removed by _id, and a guid that matches no document removes
                // nothing.
                CContext.Database.Remove<CContact>(guid);
            }
        }

        /// <summary>
        /// Stores the presence on the contact in place of its presence of the same Type.
        /// </summary>
        public void SetPresence(string contactGuid, CPresenceInfo presence, bool withIndex)
        {
            CContact contact = GetPerson(null, contactGuid);
            if (contact == null)
            {
                // For an unknown contact the call ends and nothing is saved.
                return;
            }
            if (contact.Presences == null)
            {
                contact.Presences = new List<CPresenceInfo>();
            }
            // All presences of that Type are dropped before the new one is added, so afterwards
            // the contact holds exactly one presence of that Type.
            contact.Presences.RemoveAll(p => p.Type == presence.Type);
            contact.Presences.Add(presence);
            CContext.Database.Save<CContact>(contact);
        }

        public void IndexDirectory(string directoryGuid)
        {
            CDirectory directory = CContext.Database.Queryable<CDirectory>().FirstOrDefault(d => d.Guid == directoryGuid);
            if (directory != null)
            {
                // Only the UpdatedOn stamp changes before the save, and an unknown directory guid
                // does nothing.
                directory.UpdatedOn = DateTime.UtcNow;
                CContext.Database.Save<CDirectory>(directory);
            }
        }
    }

    public class CDialingPlanController
    {
        /// <summary>
        /// The number in E.164: separators dropped, "00" as "+", and a national number (leading
        /// 0) prefixed with the country code of the domain's dialing plan.
        /// </summary>
        public string NormlizeNumberForSms(string domainGuid, string number)
        {
            // Spaces, dots, hyphens and parentheses are dropped, so "00 33 1.23-45" becomes
            // "003312345" and then "+3312345". The "00" test runs first so these numbers are not
            // taken as national.
            string digits = new string(number.Where(c => " .-()".IndexOf(c) < 0).ToArray());
            if (digits.StartsWith("00"))
            {
                return "+" + digits.Substring(2);
            }
            if (digits.StartsWith("0"))
            {
                CDialingPlan plan = CContext.Database.Queryable<CDialingPlan>().FirstOrDefault(p => p.DomainGuid == domainGuid);
                if (plan != null)
                {
                    // With CountryCode 33, "01 23" gives "0123" and then "+33123".
                    return "+" + plan.CountryCode + digits.Substring(1);
                }
            }
            // A number without a leading 0, or a national number whose domain has no plan, comes
            // back only stripped of separators.
            return digits;
        }
    }

    public class CNotificationsController
    {
        /// <summary>
        /// A notification of the document for the users of its Acls other than its owner.
        /// </summary>
        public CNotification CreateNotificationFromDocument(CDocument document, string rootGuid)
        {
            CNotification notification = new CNotification();
            notification.DocumentGuid = document.Guid;
            notification.RootGuid = rootGuid;
            notification.ActionType = document.ActionType;
            notification.Subject = document.Subject;
            notification.Date = document.CreateOn;
            // Duplicate Acls entries other than the owner stay duplicated among the recipients.
            notification.Recipients = document.Acls.Where(a => a != document.OwnerGuid).ToList();
            return notification;
        }

        public void SendNotification(CNotification notification)
        {
            // Sending only stores the notification in its collection.
            CContext.Database.Save<CNotification>(notification);
        }
    }
}
