/*
 * Shows one of five random awards each time the panel is enabled and plays the matching Spine
 * animation on PeopleSpine. On confirm, it increments the matching MyConstData counter and closes
 * the panel. The chosen animation name is the only state passed from OnEnable to GetEnterMethod,
 * so the two switches must stay in step.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 五美奖励展示类
/// </summary>
public class FiveAward : MonoBehaviour
{
    private int FiveNumber;
    public Button EnterBtn;
    public Text FiveCount;
    public RectTransform PeopleSpine;
    // Start is called before the first frame update
    void Start()
    {
        EnterBtn.onClick.AddListener(GetEnterMethod);
    }

    private void OnEnable()
    {
        // The int maximum is exclusive, so this returns 0–4. Each award has a 1 in 5 chance, and
        // the default branch is never taken.
        switch (UnityEngine.Random.Range(0, 5))
        {
            case 0:
                FiveNumber = 4;
                FiveCount.text = "人文美";
                break;
            case 1:
                FiveNumber = 5;
                FiveCount.text = "心灵美";
                break;
            case 2:
                FiveNumber = 7;
                FiveCount.text = "人性美";
                break;
            case 3:
                FiveNumber = 14;
                FiveCount.text = "仪容美";
                break;
            case 4:
                FiveNumber = 15;
                FiveCount.text = "自然美";
                break;
            default:
                break;
        }
        // startingAnimation stores the numeric name so GetEnterMethod can read the choice back.
        // SetAnimation plays it once on track 0 without looping.
        PeopleSpine.GetComponent<SkeletonGraphic>().startingAnimation = FiveNumber.ToString();
        PeopleSpine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, FiveNumber.ToString(), false);
    }

    public void GetEnterMethod()
    {
        // Matches the names written in OnEnable. An unmatched name adds nothing, but the panel
        // still closes.
        switch(PeopleSpine.GetComponent<SkeletonGraphic>().startingAnimation)
        {
            case "4":
                MyConstData.FiveBeautyPeople ++;
                break;
            case "5":
                MyConstData.FiveBeautyHeart++;
                break;
            case "7":
                MyConstData.FiveBeautySex++;
                break;
            case "14":
                MyConstData.FiveBeautyAllow++;
                break;
            case "15":
                MyConstData.FiveBeautyNature++;
                break;
            default:
                break;
        }
        Global.PopOpenSetActive(transform.gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
