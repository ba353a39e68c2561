/*
 * Callback a listener implements to receive a purchase outcome as a product string and a flag.
 */
namespace TeltaNix.Bridge
{
    public interface IAPResponse
    {
        void OnIAPResponse(string product, bool flag);
    }
}
