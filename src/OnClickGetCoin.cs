using UnityEngine;
using UnityEngine.UI;

public class OnClickGetCoin : MonoBehaviour
{
    //计时器
    private float timer;
    //每分钟收益
    private int CoinNumber;
    //领奖上限
    private float UpperCountNumber;
    public Text Count;
    public Text UpperCount;
    public Image Slider;
    // Start is called before the first frame update
    void Start()
    {
        // UpperCount.text must parse as a float after SplitStr, or Start throws.
        Global.SplitStr(UpperCount);
        UpperCountNumber = float.Parse(UpperCount.text);
    }

    // Update is called once per frame
    void Update()
    {
        // Image.fillAmount is clamped to 0..1, so the bar reads exactly 1 once the timer reaches 2
        // seconds.
        timer += Time.deltaTime;
        //2/秒转
        Slider.fillAmount = timer / 2f;
        //当金币进度条满时
        if(Slider.fillAmount ==1){
            //计时器重置为 0
            timer = 0;
            // The cap check uses the previous total, so the count can pass the cap by one step.
            // For example, cap 100, 95 + 10 = 105.
            if (CoinNumber <= UpperCountNumber)
            {
                CoinNumber = int.Parse(Count.text);
                CoinNumber += MyConstData.LevelGetCoinNumber;
            }
            Count.text = CoinNumber.ToString();
            MyConstData.TimeAddIndexCoinSave = CoinNumber;
            
        }
    }

}
