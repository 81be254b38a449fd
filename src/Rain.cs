/*
 * Runs a short rain of falling items while its object is enabled. OnEnable clears IsLoad and
 * starts two coroutines. TimeLoadRed spawns one item every 0.1 s under this transform. A
 * Global.CoolDown call given 3 sets IsLoad and hands this object to PopOpenSetActive, which ends
 * the spawn loop. MyConstData.DrawCoinIndexRed picks the prefab, and Red sets it to 1 after a
 * payout.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Rain : MonoBehaviour
{
    bool IsLoad;
    /// <summary>
    /// Holds the last spawned item. It is overwritten on every tick and read only within that tick.
    /// </summary>
    GameObject itemGame;
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        IsLoad = false;
        StartCoroutine(TimeLoadRed());
        StartCoroutine(Global.CoolDown(3, () =>
        {
            IsLoad = true;
            Global.PopOpenSetActive(this.transform.gameObject);
        }));

    }
    IEnumerator TimeLoadRed()
    {
        // IsLoad is tested only before each wait, so one more item can spawn if the cooldown fires
        // during a wait.
        while (IsLoad == false)
        {
            yield return new WaitForSeconds(0.1f);
            if (MyConstData.DrawCoinIndexRed == 0)
            {
                itemGame = GameObject.Instantiate(Resources.Load<GameObject>("Coin"));

            }
            else {
                itemGame = GameObject.Instantiate(Resources.Load<GameObject>("DrawRed"));
            }


            // Random.Range with int bounds excludes the maximum, so Index is 1..100. Each band of
            // 20 picks a tilt, and Index 1 matches no band, so it keeps the prefab's own rotation.
            int Index = Random.Range(1, 101);
            if (Index > 1 && Index <= 20)
            {
                itemGame.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            if (Index > 20 && Index <= 40)
            {
                itemGame.transform.localRotation = Quaternion.Euler(0, 0, -50);
            }
            if (Index > 40 && Index <= 60)
            {
                itemGame.transform.localRotation = Quaternion.Euler(0, 0, 50);
            }
            if (Index > 60 && Index <= 80)
            {
                itemGame.transform.localRotation = Quaternion.Euler(0, 0, 80);
            }
            if (Index > 80 && Index <= 100)
            {
                itemGame.transform.localRotation = Quaternion.Euler(0, 0, 150);
            }
            itemGame.transform.SetParent(transform);
            // Instantiate names clones with a (Clone) suffix, so this tells the Coin prefab apart
            // from DrawRed.
            if (itemGame.name == "Coin(Clone)")
            {
                itemGame.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            else
            {
                itemGame.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }

            // X is an int in -280..279 in this transform's local space, and y 806 is the spawn
            // height.
            int RadomX = Random.Range(-280, 280);
            itemGame.transform.localPosition = new Vector3(RadomX, 806, 0);

            // y was just set to 806, so this test always passes and every item is destroyed three
            // seconds after it spawns.
            if (itemGame.transform.localPosition.y> -1240)
            {
                Destroy(itemGame, 3);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
