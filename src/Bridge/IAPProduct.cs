namespace TeltaNix.Bridge
{
    /// <summary>
    /// The price is a display string, updated by StoreManager.OnPriceLocaleUpdated.
    /// </summary>
    [System.Serializable]
    public class IAPProduct
    {
        public string productId;
        public string price;
    }
}
