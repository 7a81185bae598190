/*
 * Converts amounts between UI credits, internal credits, money and cents. One money unit is 100
 * internal credits, and one cent equals one internal credit.
 */
namespace Assets.Scripts.Helpers
{
    public static class CreditHelper
    {
        private const long INTERNAL_CREDIT_DENOMINATION = 100L;
        private const long CENTS_DENOMINATION = 1L;

        //Convert credits for GUI so credit can be rational number
        public static float ConvertUICredit2InternalCredit(long uiCredit, long denominationValue)
        {
            // Float division keeps fractions: 5 UI credits at denomination 10 give 5 / 10 * 100 =
            // 50 internal credits.
            return (float)uiCredit / denominationValue * INTERNAL_CREDIT_DENOMINATION;
        }

        //Convert Internal credit value into value from GUI
        public static long ConvertInternalCredit2UICredit(long internalCredit, long denominationValue)
        {
            // Long arithmetic truncates: 55 internal credits at denomination 10 give 550 / 100 =
            // 5.
            return internalCredit * denominationValue / INTERNAL_CREDIT_DENOMINATION;
        }

        public static float ConvertInternalCredit2Money(float internalCredit)
        {
            return internalCredit / INTERNAL_CREDIT_DENOMINATION;
        }

        public static long ConvertMoney2InternalCredit(long moneyAmount)
        {
            return moneyAmount * INTERNAL_CREDIT_DENOMINATION;
        }

        public static long ConvertMoney2InternalCredit(decimal moneyAmount)
        {
            // The cast truncates toward zero, so 1.237 becomes 123.
            return (long)(moneyAmount * INTERNAL_CREDIT_DENOMINATION);
        }

        public static long MakeWholeBet(long bet, long selectedDenomination)
        {
            // Round-trips through UI credits to drop the remainder, e.g. a bet of 55 at
            // denomination 10 becomes 5 UI credits and then 50.
            return (long)ConvertUICredit2InternalCredit(ConvertInternalCredit2UICredit(bet, selectedDenomination), selectedDenomination);
        }

        public static long ConvertInternalCredits2Cents(long internalCredits)
        {
            return (internalCredits / CENTS_DENOMINATION);
        }

        public static long ConvertCents2InternalCredits(long cents)
        {
            return cents * CENTS_DENOMINATION;
        }

        public static float ConvertCents2Money(long cents)
        {
            return ConvertInternalCredit2Money(ConvertCents2InternalCredits(cents));
        }
    }
}
