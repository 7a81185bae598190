/*
 * Button view with no own members, relying wholly on ButtonUI.
 */
namespace Assets.Scripts._Views.UIs.Buttons
{
    public class ContinueButtonUI : ButtonUI
    {
    }
}
