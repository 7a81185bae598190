/*
 * A view that shows one child screen at a time: each ChangeScreen call activates the next child
 * and hides the rest, so three children cycle 1, 2, 0.
 */
using strange.extensions.mediation.impl;

namespace Assets.Slot_Assets.Scripts._Views.UIs.Core
{
  public class UpperScreensUI : View
  {
    private int _currentScreen;

    public void ChangeScreen()
    {
      _currentScreen = (_currentScreen + 1) % transform.childCount;

      for (var i = 0; i < transform.childCount; i++)
      {
        transform.GetChild(i).gameObject.SetActive(i == _currentScreen);
      }
    }
  }
}
