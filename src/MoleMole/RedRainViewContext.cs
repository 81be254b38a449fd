/*
 * Context that passes UIType.RedRainView to BaseContext and carries no other state.
 */
using UnityEngine;

namespace MoleMole
{
    public class RedRainViewContext : BaseContext
    {
        public RedRainViewContext() : base(UIType.RedRainView)
        {
        }
    }
}
