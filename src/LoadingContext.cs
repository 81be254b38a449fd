/*
 * Context bound to UIType.LoadingView through the base constructor.
 */
using MoleMole;
public class LoadingContext : BaseContext
{
    public LoadingContext() : base(UIType.LoadingView)
    {

    }


}
