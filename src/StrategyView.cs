/*
 * A help screen: StrategyViewContext ties it to UIType.StrategyView, and the view only keeps
 * itself above its siblings and pops its context when BG/Return is tapped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using MoleMole;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;


/// <summary>
/// Pushing this context through ContextManager opens StrategyView; the context adds no fields of
/// its own.
/// </summary>
public class StrategyViewContext : BaseContext
{

    public StrategyViewContext():base(UIType.StrategyView)
    {

    }
}
public class StrategyView : BaseView
{
    public override void OnEnter(BaseContext context)
    {
        transform.SetAsLastSibling();
    }
    public override void OnExit(BaseContext context)
    {
        
        transform.SetAsLastSibling();
        
    }

    public override void OnPause(BaseContext context)
    {
        transform.SetAsLastSibling();
    }
    public override void OnResume(BaseContext context)
    {
        transform.SetAsLastSibling();
    }
    void Start()
    {
        transform.Find("BG/Return").GetComponent<Button>().onClick.AddListener(() =>
        {
            ContextManager.Instance.Pop();
        });
    }

    void Update()
    {

    }
}
