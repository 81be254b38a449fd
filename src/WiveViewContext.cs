/*
 * Context that opens UIType.WiveView through the shared context stack, adding nothing of its own.
 */
using Spine.Unity;
using MoleMole;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Networking;

public class WiveViewContext : BaseContext
{
    public WiveViewContext() : base(UIType.WiveView)
    {
    }

}
