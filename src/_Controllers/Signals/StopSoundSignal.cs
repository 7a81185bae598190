/*
 * Each listener receives one SoundDto when this strange Signal is dispatched.
 */
using Assets.Scripts.Dtos;
using strange.extensions.signal.impl;

namespace Assets.Scripts._Controllers.Signals
{
    public class StopSoundSignal : Signal<SoundDto>
    {
    }
}
