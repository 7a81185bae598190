/*
 * Credit update kinds, PayIn 1 and PayOut 2; zero names neither.
 */
namespace Assets.Scripts.Enums.Mobile
{
    public enum CreditUpdateType
    {
        PayIn = 1,
        PayOut = 2
    }
}
