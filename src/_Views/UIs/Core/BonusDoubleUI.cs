/*
 * Empty view type whose only behaviour is inherited from View.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.UIs.Core
{
    public class BonusDoubleUI : View
    {

    }
}
