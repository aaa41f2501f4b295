/*
 * Nine kinds, from Toast as 1 through AlertMe as 9, with no zero.
 */
namespace jalvoVan
{
    public enum NotificationTypeId
    {
        Toast = 1,
        PushNotification,
        Email,
        Chat,
        Voice,
        SMS,
        InboxMessage,
        Exception,
        AlertMe
    }
}
