/*
 * Both names share the value 255, so None equals NO_JACKPOT.
 */
namespace Assets.Scripts.Enums
{
    public enum JackpotTypeEnum
    {
        None = 255,
        NO_JACKPOT = 255
    }
}
