/*
 * Service kinds: None is the default zero, Mode is 1.
 */
namespace Assets.Scripts.Enums
{
    public enum ServiceTypes
    {
        None,
        Mode
    }
}
