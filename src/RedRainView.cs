/*
 * Runs a timed red-packet rain mini-game. OnEnter clears the round's coin total in
 * MyConstData.RedRainAddCoin and shows a 3, 2, 1, Go countdown through the LoadingTime sprite, one
 * step per second. At four seconds it starts TimeLoadRed, which drops a tappable packet every half
 * second. It also starts a TimeCount-second cooldown; when that ends, IsLoad stops the drops and
 * RedView is passed to Global.PushOpenSetActive. RedBtn adds to RedRainAddCoin for each packet
 * tapped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class RedRainView : MoleMole.BaseView
{
    public Image LoadingTime;
    /// <summary>
    /// Loop flag for TimeLoadRed: spawning continues while it is false, and only the cooldown
    /// callback sets it to true.
    /// </summary>
    private bool IsLoad = false;
    /// <summary>
    /// Seconds passed to Global.CoolDown, so packets fall for this long after the countdown ends.
    /// </summary>
    private int TimeCount = 20;
    private bool IsPlayLoadRedRain;
    private bool GetCoinView;
    public override void OnEnter(MoleMole.BaseContext context)
    {
        // Reset on every entry so a second round spawns again instead of ending its loop at once.
        IsLoad = false;
        MyConstData.RedRainAddCoin = 0;
        Global.PopOpenSetActive(transform.Find("RedView").gameObject);
        Global.PushOpenSetActive(LoadingTime.transform.parent.gameObject);
        LoadingTime.sprite = Resources.Load<Sprite>("Load/3");
        LoadingTime.GetComponent<RectTransform>().sizeDelta = new Vector2(277, 353);
        // Each delay counts from OnEnter rather than from the previous step, so the sprites change
        // at 1, 2 and 3 seconds and the game starts at 4.
        StartCoroutine(Global.TimeSeconds(1.0f, () =>
        {
            LoadingTime.sprite = Resources.Load<Sprite>("Load/2");
        }));

        StartCoroutine(Global.TimeSeconds(2.0f, () =>
        {
            LoadingTime.sprite = Resources.Load<Sprite>("Load/1");
        }));

        StartCoroutine(Global.TimeSeconds(3.0f, () =>
        {
            // The "Go" sprite is wider than the digits, so the rect widens from 277 to 500 while
            // the height stays 353.
            LoadingTime.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 353);
            LoadingTime.sprite = Resources.Load<Sprite>("Load/Go");
        }));


        StartCoroutine(Global.TimeSeconds(4.0f, () =>
        {
            Global.PopOpenSetActive(LoadingTime.transform.parent.gameObject);
            // TimeLoadRed and the cooldown start together, so with TimeCount 20 packets fall from
            // about 4 to 24 seconds after entry.
            StartCoroutine(TimeLoadRed());
            StartCoroutine(Global.CoolDown(TimeCount, () =>
            {
                IsLoad = true;
                Global.PushOpenSetActive(transform.Find("RedView").gameObject);
            }));
            
        }));

        // Moves the view to the end of its parent's children so it draws above its siblings; the
        // other lifecycle hooks do the same.
        transform.SetAsLastSibling();
    }

    public override void OnExit(MoleMole.BaseContext context)
    {
        transform.SetAsLastSibling();
    }

    public override void OnPause(MoleMole.BaseContext context)
    {
        transform.SetAsLastSibling();
    }

    public override void OnResume(MoleMole.BaseContext context)
    {
        transform.SetAsLastSibling();
    }

    // Start is called before the first frame update
    void Start()
    {
       
    }

    IEnumerator TimeLoadRed()
    {

        while (IsLoad==false)
        {
            yield return new WaitForSeconds(0.5f);
            // The first packet appears only after the first half-second wait, because the yield
            // comes before the spawn.
            GameObject itemGame = GameObject.Instantiate(Resources.Load<GameObject>("Load/Red"));
            itemGame.transform.SetParent(transform.Find("RedContent").transform);
            itemGame.GetComponent<Button>().onClick.AddListener(RedBtn);
            itemGame.transform.localScale = Vector3.one;
            // The integer overload of Random.Range excludes its upper bound, so x falls between
            // -280 and 279.
            int RadomX = UnityEngine.Random.Range(-280, 280);
            itemGame.transform.localPosition = new Vector3(RadomX, 806, 0);

            if (itemGame.transform.localPosition.y > -1240)
            {
                // An untapped packet is removed three seconds after it spawns.
                Destroy(itemGame, 3.0f);
            }
           
        }
    }

    public void RedBtn()
    {
        // The click listener receives no arguments, so the packet that was tapped is taken from
        // the EventSystem's current selection.
        GameObject btn = EventSystem.current.currentSelectedGameObject;
        float Award = UnityEngine.Random.Range(1, 2);
        MyConstData.RedRainAddCoin += Award;
        // Disabling the button before the 0.3-second shrink stops a second tap from counting
        // again.
        btn.GetComponent<Button>().interactable = false;
        btn.transform.DOScale(Vector3.zero, 0.3f).OnComplete(() => {

            Destroy(btn);
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
