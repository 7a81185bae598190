/*
 * Bare strange View; its Start only calls the base View's Start.
 */
using strange.extensions.mediation.impl;
 
namespace Assets.Scripts._Views.UIs.Core
{
    public class InterfaceUI : View
    {
        protected override void Start()
        {
            base.Start();
        }
    }
}
