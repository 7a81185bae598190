/*
 * Strange signal that passes one InputEvents value to each listener.
 */
using Assets.Scripts.Enums;
using strange.extensions.signal.impl;

namespace Assets.Scripts._Views.Signals
{
  public class InputSignal : Signal<InputEvents> {}
}
