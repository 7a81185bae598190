/*
 * Holds inspector references for jackpot animation clips, the firework, a fading background and
 * the gold and silver titles; no code here reads them.
 */
using UnityEngine;
 
namespace Assets.Scripts._Views.UIs.Core
{
    public class JackpotUI : strange.extensions.mediation.impl.View
    {
        public GameObject AnimationObject;
        public AnimationClip[] JackpotAnimations;

        public GameObject JackpotFirework;

        public GameObject FadeInOutBck;

        public GameObject GoldJackpotTitle;
        public GameObject SilverJackpotTitle;

        public Sprite[] GoldAnimTitle;
        public Sprite[] SilverAnimTitle;
        
        public SpriteRenderer[] JackpotAnimTitle;
        
    }
}
