namespace TeltaNix.Currency
{
    public class SigninManager
    {
        /// <summary>
        /// The length of a date written yyyyMMdd.
        /// </summary>
        public const int DAY_NOTATION = 8;

        /// <summary>
        /// The days of one sign-in cycle.
        /// </summary>
        public const int DAY_TO_REPEAT = 7;
    }
}
