/*
 * Context that opens the UI registered as UIType.PlayGameRed when pushed onto the context stack.
 */
using MoleMole;
using UnityEngine;
using UnityEngine.UI;

public class PlayGameRedContext : BaseContext
{
    public PlayGameRedContext() : base(UIType.PlayGameRed)
    {

    }
}
