/*
 * Purchase request states, explicitly SentToSupport 1 and Configured 2; the value 0 has no name.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum MarketplacePurchaseRequestState
    {
        SentToSupport = 1,
        Configured = 2
    }
}
