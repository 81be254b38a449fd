/*
 * Pays three times the sign-in reward, then returns to the main view.
 */
using MoleMole;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SignGetCoin : MonoBehaviour
{
    public Text SignText;
    public Text CoinText;

    public Button GetBtn;

    public void Start()
    {
        Global.Instance.ShowAdMethod(-1);
        this.GetBtn.onClick.AddListener(GetBtnMethod);
        // For example, SignText "5" gives CoinText "15"; int.Parse throws if SignText is not a
        // plain integer.
        this.CoinText.text =(int.Parse(SignText.text)*3).ToString();
    }

    public void GetBtnMethod()
    {
        Global.Instance.ShowAdDisMethod();
        // The amount paid is read back from CoinText, so it matches the number on screen.
        Global.GetAddCoin(int.Parse(CoinText.text));
        Global.PopOpenSetActive(transform.gameObject);
        // Pop before Push leaves MainView on top in place of the current context.
        Singleton<ContextManager>.Instance.Pop();
        Singleton<ContextManager>.Instance.Push(new MainViewContext());
    }



    // Update is called once per frame
    void Update()
    {
        
    }
}
