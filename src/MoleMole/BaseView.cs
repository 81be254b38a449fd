using UnityEngine;

namespace MoleMole
{
    /// <summary>
    /// A screen driven by ContextManager. ContextManager shows and hides the object itself; the
    /// view only reacts.
    /// </summary>
    public class BaseView : MonoBehaviour
    {
        public virtual void OnEnter(BaseContext context)
        {
        }

        public virtual void OnExit(BaseContext context)
        {
        }

        public virtual void OnPause(BaseContext context)
        {
        }

        public virtual void OnResume(BaseContext context)
        {
        }
    }
}
