/*
 * A tap-to-fill mini game: each EnterBtn tap adds 0.15 to the Slider image's fill while Update
 * drains 0.05 about every tenth of a second, so taps must come fast enough to reach 0.75. At that
 * point the panel closes, resets the fill and starts one award stream, coins or cash, picked by a
 * random roll.
 */
using System.Security.Cryptography.X509Certificates;
using System;
using Spine.Unity;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Networking;

public class SmashBox : MonoBehaviour
{
    float timer;
    public Button EnterBtn;
    public Image Slider;
    void Start()
    {
        transform.Find("Return").GetComponent<Button>().onClick.AddListener(() =>
         {

             Global.PopOpenSetActive(transform.gameObject);
             Slider.fillAmount = 0f;
         });
        EnterBtn.onClick.AddListener(SmoshBoxMethod);
    }

    public void SmoshBoxMethod()
    {
        Slider.fillAmount += 0.15f;
        if (Slider.fillAmount >= .75f)
        {

            // The int Random.Range excludes its top, so roll runs 1 to 100. Rolls 2 to 51 (50
            // values) pay coins from 100000 to 249999; 1 and 52 to 100 (50 values) pay cash.
            int roll = UnityEngine.Random.Range(1, 101);
            if (roll > 1 && roll <= 51)
            {
                Global.PopOpenSetActive(transform.gameObject);
                Slider.fillAmount = 0f;
                MyConstData.TaskShakeCoin = UnityEngine.Random.Range(100000, 250000);

                MyConstData.AndroidAwardNumberMoney = 14;
                Global.Instance.StartAwardStream(MyConstData.TaskShakeCoin.ToString(), 1, true, 2);
            }
            else
            {
                float RmbNumer = UnityEngine.Random.Range(1.5f, 4.5f);
                Global.PopOpenSetActive(transform.gameObject);
                Slider.fillAmount = 0f;
                // The cash amount is cut to its first four characters; for example, 3.14159
                // becomes "3.14".
                MyConstData.DrawRedAward = float.Parse(RmbNumer.ToString().Substring(0, 4));
                
                MyConstData.AndroidAwardNumberMoney = 15;
                Global.Instance.StartAwardStream(MyConstData.DrawRedAward.ToString(), 2, true, 2);
            }
        }
    }
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= .1f)
        {
            Slider.fillAmount -= .05f;
            timer = 0f;
        }
    }
}
