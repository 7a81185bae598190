/*
 * Holds one int list, created empty so it is never null at start.
 */
using System.Collections.Generic;

namespace Assets.Scripts._Models
{
    public class AlpinistModel
    {
        public AlpinistModel()
        {
            BernardWinnings = new List<int>();
        }
        public List<int> BernardWinnings { get; set; }
    }
}
