using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using Spine;
using Event = Spine.Event;
using SimpleJSON;
using MoleMole;

public class OfflineAward : MonoBehaviour
{
    public Button ShouxiaRed;
    public Text CoinText;
    
    // Start is called before the first frame update
    void Start()
    {
        ShouxiaRed.onClick.AddListener(ShouxiaRedMethod);
    }

    /// <summary>
    /// CoinText must hold a plain integer. Otherwise int.Parse throws before the coins are added,
    /// and the panel stays open.
    /// </summary>
    public void ShouxiaRedMethod()
    {
        Global.GetAddCoin(int.Parse(CoinText.text));
        Global.PopOpenSetActive(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
