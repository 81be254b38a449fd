/*
 * Declares the context for the UIType.FiveBeauty screen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using MoleMole;

// 声明一个上下文环境类
public class FiveBeautyContext : BaseContext
{
    public FiveBeautyContext() : base(UIType.FiveBeauty)
    {
    }
}
