/*
 * Enumerations that the model classes use for states, server and directory kinds, document and
 * call-log types, and contact-info and presence kinds. Unless the MongoDB driver is configured
 * otherwise, it stores enum members as integers, so reordering members changes what stored records
 * mean; each enum's first member is also its default.
 */
namespace TWS_Constants
{
    public enum ETWSState
    {
        ACTIVE,
        AWAY,
        BUSY,
        OFFLINE
    }

    public enum EServerType
    {
        EGTALK
    }

    public enum EActionPublicStatus
    {
        PRIVATE,
        PUBLIC
    }

    public enum EActionType
    {
        DOCUMENT,
        SMS,
        CALL,
        CONVERSATION
    }

    public enum ECallLogType
    {
        ALL,
        INCOMING,
        OUTGOING,
        MISSED
    }

    public enum EDirectoryServerType
    {
        GOOGLE_TALK
    }

    public enum EContactInfoType
    {
        SOCIAL
    }

    public enum EPresenceType
    {
        SPEAK
    }
}
