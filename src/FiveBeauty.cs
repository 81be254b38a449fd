/*
 * Shows how many of each of the five beauties the player has by copying five MyConstData values
 * into the Counts texts every frame, so a count that changes elsewhere appears on the next frame.
 * The award button opens the FiveAward child and Return pops this screen off ContextManager's
 * stack. Each stack callback moves the view to the canvas's last sibling, drawing it in front of
 * the other screens.
 */
using MoleMole;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The five beauties: shows how many of each the player has and opens FiveAward to draw one.
/// </summary>
public class FiveBeauty : BaseView
{
    //人文美, 心灵美, 人性美, 仪容美, 自然美
    public Text[] Counts;
    public Button AwardBtn;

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
        AwardBtn.onClick.AddListener(() =>
        {
            Global.PushOpenSetActive(transform.Find("FiveAward").gameObject);
        });
        transform.Find("Return").GetComponent<Button>().onClick.AddListener(() =>
        {
            ContextManager.Instance.Pop();
        });
    }

    void Update()
    {
        int[] counts = { MyConstData.FiveBeautyPeople, MyConstData.FiveBeautyHeart, MyConstData.FiveBeautySex, MyConstData.FiveBeautyAllow, MyConstData.FiveBeautyNature };
        // Counts must hold at most five texts, in the order of the list above; a sixth would index
        // past counts.
        for (int i = 0; i < Counts.Length; i++)
        {
            Counts[i].text = counts[i].ToString();
        }
    }
}
