/*
 * Implements a prize wheel screen handled through the MoleMole context stack. DrawMethod spends a
 * spin from MyConstData.DrawNumber or requests an ad instead. StartMove rolls a prize and turns
 * its index into a target direction. Update then spins DrawContent every frame, first
 * accelerating, then slowing until the wheel's angle from that target falls to 10 degrees or less.
 * endMove rolls the amount, and GetAwardMethod stages timed effects before passing the amount to
 * Global.Instance.StartAwardStream. Update also starts a spin whenever MyConstData.DrawBoolNumber
 * is set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MoleMole;

// 用于实现类似转盘抽奖的功能
public class DrawViewContext : BaseContext
{
    /// <summary>
    /// Ties this context to UIType.DrawView when it is pushed onto the context manager.
    /// </summary>
    public DrawViewContext() : base(UIType.DrawView)
    {
    }
}

public class DrawView : BaseView
{
    //获得总的随机红包金额
    private float RedNumber;
    private int AwardNumber;
    private int AwardIndex;  
    public Vector3 targetDir;  
    /// <summary>
    /// isMoving and moveState form the spin state: 0 is idle, 1 is accelerating and 2 is
    /// decelerating. StartMove sets state 1, Update switches to 2, and endMove resets to 0.
    /// </summary>
    private bool isMoving;  
    /// <summary>
    /// Measured in degrees per frame, because Update rotates by speed each frame without
    /// Time.deltaTime.
    /// </summary>
    public float speed;  
    public int moveState;  
    /// <summary>
    /// StartMove overwrites this with the prize's sector angle, so the inspector value only matters
    /// before the first spin.
    /// </summary>
    public float endAngle = 100f;  
    public float maxSpeed = 25f;  
    public float minSpeed = 4f;  
    /// <summary>
    /// Reloaded from keepTime on every spin, which gives at least keepTime seconds of acceleration.
    /// </summary>
    private float rotateTimer = 2f;  
    public int keepTime = 3;  
    //本次转盘抽奖会抽取到哪些类型的奖励
    private string[] rewards = new string[] { "红包", "中量金币", "大红包", "下一次", "少量金币", "大量金币"};

    public Text Title;
    public Text DrawNumberText;
    //抽奖按钮
    public Button DrawBtn;
    //转盘Image
    public Image DrawContent;
    //规则展示
    public Button GameRule;

    public override void OnEnter(BaseContext context)
    {
        // View Enter时，让本View在Hierarchy中置于最后，按先后顺序覆盖前面的View，便于显示
        transform.SetAsLastSibling();
    }

    public override void OnExit(BaseContext context)
    {
        // View Exit时，让本View在Hierarchy中置于最后，按先后顺序覆盖前面的View，便于显示
        transform.SetAsLastSibling();
    }

    public override void OnPause(BaseContext context)
    {
        // 设置层级不影响界面上的显示与否，保存在上一级目录时，也不影响。因此我们在保存时，将当前View设置的片尾
        // 那么，由于都是后面的在上面，因此我们当前的View也将在所有保存的View的最上面
        transform.SetAsLastSibling();
    }

    public override void OnResume(BaseContext context)
    {
        // 设置层级不影响界面上的显示与否，恢复时，也不影响。因此我们在恢复时，将当前View设置的片尾
        // 那么，由于都是后面的在上面，因此我们当前的View也将在界面上显示，其他的View将显示在他的下面
        transform.SetAsLastSibling();
    }

    private void Start()
    {
        targetDir = new Vector3(0, 1, 0);
        // Credits the amount printed in Count. When RedandCoin is 0, it is parsed as an int and
        // added as coins. Otherwise it is parsed as a float, credited as cash, and also sent
        // through LoadRmb.
        transform.Find("HintGetCoinView/Get/Enter").GetComponent<Button>().onClick.AddListener(()=> 
        {

            Global.PopOpenSetActive(Title.gameObject);
            if (MyConstData.RedandCoin == 0)
            {
                Global.GetAddCoin(int.Parse(transform.Find("HintGetCoinView/Get/ContentBG/Count").GetComponent<Text>().text));
            }
            else
            {
                // If the text does not parse as a float, a fallback credits 1, closes the hint and
                // rethrows. The ad calls and the reset below then do not run.
                try
                {
                    float DrawNumber = float.Parse(transform.Find("HintGetCoinView/Get/ContentBG/Count").GetComponent<Text>().text);
                    Global.GetRmb(DrawNumber);
                    StartCoroutine(Global.Instance.LoadRmb(DrawNumber, (result, jsondata) => {}));
                }
                catch (System.Exception)
                {
                    MyConstData.RedandCoin = 0;
                    Global.Instance.ShowAdDisMethod();
                    Global.GetRmb(1);
                    StartCoroutine(Global.Instance.LoadRmb(1, (result, jsondata) => { }));
                    Global.PopOpenSetActive(transform.Find("HintGetCoinView").gameObject);
                    throw;
                }
                
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                Global.Instance.ShowAdChaping(-1);
                Global.Instance.ShowAdDisMethod();
            }
            // Cleared after every credit. endMove sets it again for the next prize.
            MyConstData.RedandCoin = 0;
            Global.PopOpenSetActive(transform.Find("HintGetCoinView").gameObject);
        });
        // Leaves the screen by popping this context from the ContextManager stack.
        transform.Find("Return").GetComponent<Button>().onClick.AddListener(delegate { Singleton<ContextManager>.Instance.Pop(); });
        GameRule.onClick.AddListener(() => 
        {
            Global.PushOpenSetActive(transform.Find("Rule").gameObject);
        });
        transform.Find("Rule/BG/Return").GetComponent<Button>().onClick.AddListener(() => 
        {
            Global.PopOpenSetActive(transform.Find("Rule").gameObject);
        });
        DrawBtn.onClick.AddListener(DrawMethod);
    }

    /// <summary>
    /// Increments CurrentDrawIndexNumber on every click, even when no spin follows. A spin starts
    /// directly only when DrawNumber is 8, 9 or 10. For other nonzero counts, the button is
    /// disabled and, on Android only, WatchVideo is set to 10 before ad 24 is shown. At zero,
    /// WatchVideo is set to 1 and ad 24 is requested on every platform.
    /// </summary>
    public void DrawMethod()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Global.Instance.BuyEventLoad(9, "-1");
        }
        //免费转动次数
        MyConstData.CurrentDrawIndexNumber++;
        if (MyConstData.DrawNumber != 0) 
        {
            //先确定抽奖的奖励类型，然后使用转盘播放动画  
            if (MyConstData.DrawNumber > 7 && MyConstData.DrawNumber <= 10)
            {
                DrawBtn.enabled = false;
                Global.PushOpenSetActive(transform.Find("Spine").gameObject);
                Global.PopOpenSetActive(transform.Find("Title").gameObject);
                StartMove();
                MyConstData.DrawNumber--;
            }
            else
            {
                DrawBtn.enabled = false;
                if (Application.platform == RuntimePlatform.Android)
                {
                    MyConstData.WatchVideo = 10;
                    Global.Instance.ShowAd(24);
                }
            }
        }
        else
        {
            MyConstData.WatchVideo = 1;
            Global.Instance.ShowAd(24);
            Global.Instance.BuyEventLoad(24, "-1");
        }
    }

    private void Update()
    {  
        if (isMoving)
        {
            // Phase 1 adds 1 to speed per frame up to maxSpeed. It continues while the timer runs
            // or while the angle is under 270, so after the timer expires the wheel keeps
            // accelerating until it is at least 270 degrees past the target.
            if(moveState == 1 && (rotateTimer>0 || getAngle()<270))  
            {  
                rotateTimer -= Time.deltaTime;  
                if(speed < maxSpeed)  
                {  
                    speed ++;  
                }  
                DrawContent.transform.Rotate(new Vector3(0, 0, speed));  
            }  
            else  
            {  
                moveState = 2; 
                if(speed > minSpeed)  
                {  
                    // Each frame above minSpeed keeps 30% of the speed: 25 → 7.5 → 2.25. The wheel
                    // then holds 2.25 until the angle drops to 10 or below.
                    speed -= 7*speed/10;  
                }  
                if (getAngle()>10)  
                {  
                    DrawContent.transform.Rotate(new Vector3(0, 0, speed));  
                }   
                else  
                {  
                    endMove();  
                }  
            }  
        }
        DrawNumberText.text = "剩余次数:" + MyConstData.DrawNumber.ToString();
        // A one-shot flag set outside this class. It starts a spin, charges one use, and clears
        // itself so it fires only once.
        if (MyConstData.DrawBoolNumber)
        {
            Global.PushOpenSetActive(transform.Find("Spine").gameObject);
            Global.PopOpenSetActive(transform.Find("Title").gameObject);
            StartMove();
            MyConstData.DrawNumber--;
            MyConstData.DrawBoolNumber = false;
        }
    }

    /// <summary>
    /// Runs a timeline. Immediately, Title hides and Rain shows. After the delay of 1 passed to
    /// Global.TimeSeconds, Spine gives way to CircleSpine. After the delay of 3, CircleSpine hides,
    /// the draw button is re-enabled, and the award goes to StartAwardStream as coins (Index) or
    /// cash (Number), depending on the RedandCoin value that endMove just set.
    /// </summary>
    public void GetAwardMethod(int Index,float Number)
    {
        MyConstData.DrawDeteAward = 0;
        MyConstData.MonitorIsDrawAward = false;
        //转盘得到奖励后
        Global.PopOpenSetActive(transform.Find("Title").gameObject);
        Global.PushOpenSetActive(transform.Find("Rain").gameObject);
        StartCoroutine(Global.TimeSeconds(1, () => 
        {
            Global.PopOpenSetActive(transform.Find("Spine").gameObject);
            Global.PushOpenSetActive(transform.Find("CircleSpine").gameObject);
        }));
        StartCoroutine(Global.TimeSeconds(3, () =>
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Global.Instance.ShowAdMethod(-1);
            }
            Global.PopOpenSetActive(transform.Find("CircleSpine").gameObject);
            DrawBtn.enabled = true;
            if (MyConstData.RedandCoin == 0)
            {
                //当前抽奖钻石数量
                MyConstData.TaskShakeCoin = Index;
                MyConstData.AndroidAwardNumberMoney = 11;
                Global.Instance.StartAwardStream(MyConstData.TaskShakeCoin.ToString(), 1, true, 2);
            }
            else
            {
                // Keeps the first four characters of the number's text, so 1.8734 becomes "1.87"
                // and 12.345 becomes "12.3". Text shorter than four characters makes Substring
                // throw ArgumentOutOfRangeException.
                MyConstData.DrawRedAward = float.Parse(Number.ToString().Substring(0, 4));
                //当前抽奖现金数量
                MyConstData.AndroidAwardNumberMoney = 12;
                Global.Instance.StartAwardStream(MyConstData.DrawRedAward.ToString(), 2, true, 2);
            }
        }));
    }

    /// 计算度数 
    private float getAngle()
    {
        // Gives the wheel's current up vector as a 0–360 angle measured from targetDir, which is
        // the scale that Update's thresholds of 270 and 10 use.
        return calAngle(targetDir, DrawContent.transform.up);
    }

    /// Vector3之间的夹角计算  
    private float calAngle(Vector3 dir1, Vector3 dir2)
    {
        // Vector3.Angle is 0–180 whatever the side. The z sign of the cross product shows whether
        // dir2 lies counterclockwise of dir1 in the XY plane, and the other side is mapped to 360
        // - angle. For example, 30 degrees clockwise becomes 330. Exact alignment has z = 0 and so
        // yields 360, not 0.
        float angle = Vector3.Angle(dir1, dir2);
        angle = Vector3.Cross(dir1, dir2).z > 0 ? angle : 360 - angle;
        return angle;
    }

    private Vector3 calculateDir(float endAngle)
    {
        // Measures endAngle counterclockwise from up by adding 90 before converting to radians. An
        // endAngle of 0 gives (0, 1, 0), and 240 gives (cos 330°, sin 330°) ≈ (0.87, -0.5).
        float angle = Mathf.Cos((Mathf.PI * (endAngle + 90))/180);
        float angle2 = Mathf.Sin((Mathf.PI * (endAngle + 90)) / 180);
        Vector3 dir = new Vector3(angle, angle2, 0);
        return dir;
    }

    /// 停止旋转  
    private void endMove()
    {
        speed = 0;  
        isMoving = false;  
        moveState = 0; 
        //谨慎改动下列代码，礼金拾取有比较精密的定制规则  
        //产出红包
        switch (AwardIndex)
        {
            case 0:
                MyConstData.RedandCoin = 1;
                MyConstData.DrawCoinIndexRed = 1;
                if (MyConstData.Draw10Times == 1)
                {
                    // Float Random.Range includes both ends, so this gives 5–25. The int overload
                    // used for coins excludes its maximum, so Range(100000, 150000) gives at most
                    // 149999.
                    RedNumber = Random.Range(5f, 25);
                    MyConstData.Draw10Times = 0;
                }
                else
                {
                    RedNumber = Random.Range(0.5f, 2.5f);
                }
                GetAwardMethod(0, RedNumber);
                break;
            case 1:
                MyConstData.RedandCoin = 0;
                MyConstData.DrawCoinIndexRed = 0;
                if (MyConstData.Draw10Times == 1)
                {
                    AwardNumber = Random.Range(1000000, 1500000);
                    MyConstData.Draw10Times = 0;
                }
                else
                {
                    AwardNumber = Random.Range(100000, 150000);
                }
                
                GetAwardMethod(AwardNumber, 0);
                break;
            case 2:
                MyConstData.RedandCoin = 1;
                MyConstData.DrawCoinIndexRed = 1;
                if (MyConstData.Draw10Times == 1)
                {
                    RedNumber = Random.Range(25f, 45f);
                    MyConstData.Draw10Times = 0;
                }
                else
                {
                    RedNumber = Random.Range(2.5f, 4.5f);
                }
                GetAwardMethod(0, RedNumber);
                break;
            case 3:
                MyConstData.Draw10Times = 1;
                break;
            case 4:
                MyConstData.RedandCoin = 0;
                MyConstData.DrawCoinIndexRed = 0;
                if (MyConstData.Draw10Times == 1)
                {
                    AwardNumber = Random.Range(500000, 1000000);;
                    MyConstData.Draw10Times = 0;
                }
                else
                {
                    AwardNumber = Random.Range(50000, 100000);
                }
                GetAwardMethod(AwardNumber, 0);
                break;
            case 5:
                MyConstData.RedandCoin = 0;
                MyConstData.DrawCoinIndexRed = 0;
                if (MyConstData.Draw10Times == 1)
                {
                    AwardNumber = Random.Range(1500000, 2000000);; ;
                    MyConstData.Draw10Times = 0;
                }
                else
                {
                    AwardNumber = Random.Range(150000, 200000);
                }
                GetAwardMethod(AwardNumber, 0);
                break;
            default:
                break;
        }
    }
    private void StartMove()
    {
        // A click during a spin does not reroll the prize.
        if (isMoving)
        {
            return;
        }
        //设定转盘转动指定数字
        int result = Random.Range(1, 101);
        //结果数避免浮动过大
        //【1,3】这个区间代表中红包，加上大小红包为40%
        if (result > 0 && result <= 40)
        {
            AwardIndex = 0;
        }
        //【4,6】这个区间代表中量金币，加上少量金币20%
        if (result > 40 && result <= 60)
        {
            AwardIndex = 1;
        }
        //【7】代表大量红包
        if (result > 60 && result <= 65)
        {
            AwardIndex = 2;
        }
        //【8】'代表下一次抽奖
        if (result > 65 && result <= 65)
        {
            AwardIndex = 3;
        }
        //【8,10】这个区间代表少量金币30%
        if (result >= 66 && result <= 95)
        {
            AwardIndex = 4;
        }
        //【11,12】这个区间代表大量金币
        if (result > 95 && result <= 100)
        {
            AwardIndex = 5;
        }
        Debug.Log("恭喜你获得" + rewards[AwardIndex]);  
        // Six sectors of 60 degrees each. Integer math gives 4 * 360 / 6 = 240 for AwardIndex 4.
        endAngle =  ((AwardIndex) * 360 / 6);  
        targetDir =  calculateDir(endAngle);  
        rotateTimer = keepTime;  
        isMoving = true;
        moveState = 1;  
    }
}
