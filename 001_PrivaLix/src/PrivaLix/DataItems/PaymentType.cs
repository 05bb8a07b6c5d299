/*
 * Payment kinds; SubscriptionActivated is zero, so it is the default.
 */
namespace PrivaLix.DataItems
{
    public enum PaymentType
    {
        SubscriptionActivated,
        SubscriptionUpdated
    }
}
