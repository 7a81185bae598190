/*
 * Each listener receives one InitializationDto when this strange Signal is dispatched.
 */
using Assets.Scripts.Dtos;
using strange.extensions.signal.impl;

namespace Assets.Scripts._Controllers.Signals
{
    public class AllViewsInitializedSignal : Signal<InitializationDto>
    {

    }
}
