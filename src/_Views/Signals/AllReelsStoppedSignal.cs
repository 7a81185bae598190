/*
 * Strange signal whose listeners receive a two-dimensional GameObject array.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Scripts._Views.Signals
{
  public class AllReelsStoppedSignal : Signal<GameObject[,]> { }
}
