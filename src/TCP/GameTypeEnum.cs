/*
 * An enumeration with no named members, so any value must be cast from an integer.
 */
namespace Assets.Scripts.TCP
{
    public enum GameTypeEnum
    {
    }
}
