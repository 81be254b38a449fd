using UnityEngine;
using UnityEngine.UI;
using MoleMole;

public class OneAward : MonoBehaviour
{
    public Button GetAward;
    // Start is called before the first frame update
    void Start()
    {
        GetAward.onClick.AddListener(AwardMethod);
    }
    /// <summary>
    /// Grants a fixed 18.88 red packet. The flags are set before StartAwardStream runs, and the
    /// amount is passed as text formatted with the current culture.
    /// </summary>
    public void AwardMethod(){
        
        MyConstData.DrawRedAward = 18.88f;
        Global.PopOpenSetActive(this.gameObject);
        MyConstData.GetRedRainLoadSign = 1;
        //领取红包
        MyConstData.RedandCoin = 1;
        MyConstData.AndroidAwardNumberMoney = 7;

        Global.Instance.StartAwardStream(MyConstData.DrawRedAward.ToString(), 2, true, 2);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
