/*
 * Marks the loader dialog as a view; it adds no members to View.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.UIs.Dialogs
{
    public class LoaderUI : View
    {
    }
}
