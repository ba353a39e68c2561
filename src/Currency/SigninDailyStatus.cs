/*
 * Three named states for a daily sign-in entry; with no explicit values they are numbered 0, 1 and
 * 2.
 */
namespace TeltaNix.Currency
{
    public enum SigninDailyStatus
    {
        CLAIMED,
        ACTIVE,
        DEACTIVE
    }
}
