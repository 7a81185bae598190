/*
 * No-argument signal that AutoButtonUI dispatches when its toggle turns off.
 */
using Assets.Scripts.Utilities;
using strange.extensions.signal.impl;

namespace Assets.Scripts._Views.Signals
{
  public class ButtonToggleOffSignal : Signal {}
}
