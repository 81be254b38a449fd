/*
 * Context that passes UIType.RankingView to BaseContext and holds no state of its own.
 */
using UnityEngine;

namespace MoleMole
{
    public class RankingContext:BaseContext
    {
        public RankingContext():base(UIType.RankingView)
        {

        }
    }
}
