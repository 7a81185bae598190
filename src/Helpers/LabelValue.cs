using System;
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    /// <summary>
    /// Serializable so instances can be filled in the Inspector.
    /// </summary>
    [Serializable]
    public class LabelValue
    {
        public GameObject Label;

        public int SymbolBaseValue; //identifies value for current symbol

        //identifies if final value needs to be multiplied with line value, for current symbol  
        public bool IncludeLineNumber;
    }
}
