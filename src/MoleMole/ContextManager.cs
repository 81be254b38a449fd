using System.Collections.Generic;
using UnityEngine;

namespace MoleMole
{
    /// <summary>
    /// The screen stack. Push pauses the top view, then shows and enters the next; Pop exits and
    /// hides the top view, then resumes the one below. Views are kept, so Start runs once each.
    /// </summary>
    public class ContextManager : Singleton<ContextManager>
    {
        private Stack<BaseContext> _contextStack = new Stack<BaseContext>();

        public void Push(BaseContext nextContext)
        {
            if (_contextStack.Count != 0)
            {
                BaseContext curContext = _contextStack.Peek();
                UIManager.Instance.GetSingleUI(curContext.ViewType).GetComponent<BaseView>().OnPause(curContext);
            }
            _contextStack.Push(nextContext);
            GameObject nextUI = UIManager.Instance.GetSingleUI(nextContext.ViewType);
            nextUI.SetActive(true);
            nextUI.GetComponent<BaseView>().OnEnter(nextContext);
        }

        public void Pop()
        {
            if (_contextStack.Count != 0)
            {
                BaseContext curContext = _contextStack.Pop();
                GameObject curUI = UIManager.Instance.GetSingleUI(curContext.ViewType);
                curUI.GetComponent<BaseView>().OnExit(curContext);
                curUI.SetActive(false);
            }
            if (_contextStack.Count != 0)
            {
                BaseContext lastContext = _contextStack.Peek();
                // The same view can stand twice in the stack, so it is shown again before it resumes.
                GameObject lastUI = UIManager.Instance.GetSingleUI(lastContext.ViewType);
                lastUI.SetActive(true);
                lastUI.GetComponent<BaseView>().OnResume(lastContext);
            }
        }
    }
}
