namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Contract is 0, so an unset purchase type reads as Contract.
    /// </summary>
    public enum MarketplacePurchaseType
    {
        Contract = 0,
        Voucher = 1,
        ProvisionAmbient = 2, //Purchased via in-app button in the HMC
        CloudInterfaceAddOn = 3,
        CancelContract = 4
    }
}
