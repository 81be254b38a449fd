/*
 * Context that opens SignView through UIType.SignView.
 */
using MoleMole;
using UnityEngine;
using UnityEngine.UI;

public class SignViewContext : BaseContext
{
    public SignViewContext() : base(UIType.SignView)
    {
        
    }
}
