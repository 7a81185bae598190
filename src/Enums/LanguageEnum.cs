/*
 * Languages; en, the only member, is also the default zero.
 */
namespace Assets.Scripts.Enums
{
    public enum LanguageEnum
    {
        en
    }
}
