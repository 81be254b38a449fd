/*
 * Shows a swipeable row of recommended apps fetched from the server, and downloads or installs
 * their APKs. Start asks NetClient on the main camera for CMD_APP_LIST and builds one card per app
 * under Content. It sets the grid's constraint count to the app count, which the swipe code uses
 * as its page limit. A card's button either downloads the APK through YieldGame into
 * persistentDataPath or, if the file exists, hands its name to the Android activity through
 * LoadApk. Update turns a Mouse0 drag into a swipe that slides Content 670 units per card with
 * DOTween.
 */
using DG.Tweening;
using Pblogic;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class RecomendGame : MonoBehaviour
{
    float fingerBeginX = 0;
    float fingerBeginY = 0;
    float fingerCurrentX = 0;
    float fingerCurrentY = 0;
    float fingerSegmentX = 0;
    float fingerSegmentY = 0;

    /// <summary>
    /// The swipe threshold is 5% of screen width, and OnEnable recomputes it for the current
    /// screen.
    /// </summary>
    float fingerActionSensitivity = Screen.width * 0.05f;
    int fingerTouchState;
    /// <summary>
    /// Touch states are 0 idle, 1 pressed and tracking, and 2 swipe already fired. State 2 blocks a
    /// second swipe until release.
    /// </summary>
    int FINGER_STATE_NULL;
    int FINGER_STATE_TOUCH = 1;
    int FINGER_STATE_ADD = 2;
    NetClient Client;
    public RectTransform Content;
    /// <summary>
    /// ContentX is the target x of Content and SliderNumber is how many cards it has moved left.
    /// They change together in toAddFingerAction and are not reset in OnEnable.
    /// </summary>
    int ContentX;
    int SliderNumber;
    int FingerNumber;
    // Use this for initialization
    void Start()
    {
        Client = Camera.main.transform.GetComponent<NetClient>();
        transform.Find("RecomGame/Return").GetComponent<Button>().onClick.AddListener(() =>
        {
            Global.PopOpenSetActive(transform.gameObject);

        });

        Client = Camera.main.transform.GetComponent<NetClient>();
        // The reply callback builds every card. It runs once per Start, so cards are not rebuilt
        // when the object is re-enabled.
        Client.Send(CMD.CMD_APP_LIST, new AppListC2S(), sc2 =>
        {
            AppListS2C pb = AppListS2C.Parser.ParseFrom(sc2.data);
            // The constraint count equals the app count, so the grid lays all cards in one row,
            // and toAddFingerAction reads it as the swipe limit.
            Content.GetComponent<GridLayoutGroup>().constraintCount = pb.List.Count;
            foreach (var item in pb.List)
            {
                Debug.Log(item.Image);
                GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Content"));
                obj.transform.SetParent(Content.transform);
                obj.transform.localScale = Vector3.one;
                obj.transform.Find("Top/Name").GetComponent<Text>().text = item.Name;
                obj.transform.Find("ContentBG/Count").GetComponent<Text>().text = item.Desc;
                // Icon and Image arrive as base64 strings and are decoded in coroutines running on
                // this component.
                StartCoroutine(Global.Base64ToImage(obj.transform.Find("ContentBG/Head").GetComponent<Image>(), item.Icon));
                StartCoroutine(Global.Base64ToImage(obj.transform.Find("BG/Sprite").GetComponent<Image>(), item.Image));
                obj.transform.Find("ContentBG/Btn").GetComponent<Button>().onClick.AddListener(() =>
                {
                    // Disabled first so repeated taps cannot start a second download or install
                    // while this one runs. Each path below turns it back on.
                    obj.transform.Find("ContentBG/Btn").GetComponent<Button>().enabled = false;
                    string path = Application.persistentDataPath + "/" + item.Name + ".apk";
                    // item.Name comes from the server, and a name such as ../x resolves outside
                    // persistentDataPath. In that case the click is dropped and the button is
                    // re-enabled.
                    if (!IsInsideFolder(Application.persistentDataPath, path))
                    {
                        obj.transform.Find("ContentBG/Btn").GetComponent<Button>().enabled = true;
                        return;
                    }
                    if (!File.Exists(path))
                    {
                        obj.transform.Find("ContentBG/Btn").GetComponent<Image>().color = new Color32(99, 47, 18, 255);
                        obj.transform.Find("ContentBG/Btn/Btn").GetComponent<Image>().enabled = true;
                        // The callback restores the colour, hides the progress image and labels
                        // the button as downloaded. YieldGame also calls it on failure.
                        StartCoroutine(YieldGame(item.Url, obj.transform.Find("ContentBG/Btn/Btn").GetComponent<Image>(),
                            obj.transform.Find("ContentBG/Btn/Text").GetComponent<Text>(), item.Name, delegate
                            {
                                obj.transform.Find("ContentBG/Btn").GetComponent<Button>().enabled = true;
                                obj.transform.Find("ContentBG/Btn").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                                obj.transform.Find("ContentBG/Btn/Btn").GetComponent<Image>().enabled = false;
                                obj.transform.Find("ContentBG/Btn/Text").GetComponent<Text>().text = "已下载";
                            }));
                    }
                    else
                    {
                        // The file is already present, so it is installed directly with no
                        // download.
                        LoadApk(item.Name);
                        obj.transform.Find("ContentBG/Btn").GetComponent<Button>().enabled = true;
                    }
                });
            }


        });
    }
    /// <summary>
    /// Downloads url to persistentDataPath/apkname.apk while updating the progress image and label
    /// each frame. It then writes the bytes, asks the activity to install and calls ac. The path
    /// check repeats the click handler's, so the coroutine enforces the rule by itself.
    /// </summary>
    IEnumerator YieldGame(string url, Image progress, Text text, string apkname, System.Action ac)
    {
        string fileName = Application.persistentDataPath + "/" + apkname + ".apk";
        if (!IsInsideFolder(Application.persistentDataPath, fileName))
        {
            yield break;
        }

        using (WWW www = new WWW(url))
        {
            while (www.isDone == false)
            {
                // The percent is truncated and taken mod 100, so progress 0.374 shows 37% and 1.0
                // would show 0%. The loop ends once isDone is true, so that last value rarely
                // appears.
                text.text = (int)(www.progress * 100) % 100 + "%";
                progress.fillAmount = www.progress;
                yield return null;
            }

            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                // Failed: nothing is saved and the button comes back, so the download can be tried again.
                ac();
                // ac sets the label to the downloaded text, so this line must run after it to show
                // the retry label instead.
                text.text = "下载";
                yield break;
            }

            byte[] stream = www.bytes;
            // FileMode.Create overwrites any existing file of the same name.
            FileStream fs = new FileStream(fileName, FileMode.Create);
            BinaryWriter w = new BinaryWriter(fs);
            w.Write(stream);
            w.Close();
            fs.Close();

            Debug.Log("路径" + apkname);
            //正式下载完成

            LoadApk(apkname);
            // ac runs after LoadApk, so the button comes back only once installation has been
            // requested.
            ac();
        }
    }
    /// <summary>
    /// Returns true when path resolves inside baseDir. Both are made absolute, and the root gets
    /// one trailing separator so a sibling such as /data/files2 cannot match /data/files. For base
    /// /data/files, path /data/files/../x.apk becomes /data/x.apk and fails, while
    /// /data/files/a.apk passes. Ordinal comparison keeps the match case-sensitive.
    /// </summary>
    private static bool IsInsideFolder(string baseDir, string path)
    {
        string full = Path.GetFullPath(path);
        string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return full.StartsWith(root, System.StringComparison.Ordinal);
    }
    public void LoadApk(string apk)
    {
        AndroidJavaClass self = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = self.GetStatic<AndroidJavaObject>("currentActivity");
        // Only the app name is passed, not the path that YieldGame wrote.
        activity.Call("installDownloadApk",apk);
    }
    private void OnEnable()
    {
        Debug.Log(Content.transform.GetComponent<RectTransform>().localPosition.x);
        fingerActionSensitivity = Screen.width * 0.05f;
        fingerBeginX = 0;
        fingerBeginY = 0;
        fingerCurrentX = 0;
        fingerCurrentY = 0;
        fingerSegmentX = 0;
        fingerSegmentY = 0;
        // Resets tracking so a press that was held while the panel was disabled does not count as
        // the start of a swipe.
        fingerTouchState = FINGER_STATE_NULL;
    }

    // Update is called once per frame
    void Update()
    {
        // By default Unity reports the first touch as Mouse0, so the same code reads swipes on
        // mobile.
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            if (fingerTouchState == FINGER_STATE_NULL)
            {
                fingerTouchState = FINGER_STATE_TOUCH;
                fingerBeginX = Input.mousePosition.x;
                fingerBeginY = Input.mousePosition.y;
            }
        }

        if (fingerTouchState == FINGER_STATE_TOUCH)
        {
            fingerCurrentX = Input.mousePosition.x;
            fingerCurrentY = Input.mousePosition.y;

            fingerSegmentX = fingerCurrentX - fingerBeginX;
            fingerSegmentY = fingerCurrentY - fingerBeginY;

        }

        if (fingerTouchState == FINGER_STATE_TOUCH)
        {
            // Comparing squared length with the squared threshold avoids a square root. With width
            // 1080 the threshold is 54, so a drag of (40, 40) gives 3200 > 2916 and fires.
            float dis = fingerSegmentX * fingerSegmentX + fingerSegmentY * fingerSegmentY;
            if (dis > (fingerActionSensitivity * fingerActionSensitivity))
            {
                toAddFingerAction();
            }
        }

        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            fingerTouchState = FINGER_STATE_NULL;
        }
    }
    void toAddFingerAction()
    {
        fingerTouchState = FINGER_STATE_ADD;

        // Keeps only the dominant axis. On a tie X is zeroed, so a swipe acts only when horizontal
        // movement is strictly larger.
        if (Mathf.Abs(fingerSegmentX) > Mathf.Abs(fingerSegmentY))
        {
            fingerSegmentY = 0;
        }
        else
        {
            fingerSegmentX = 0;
        }
        if (fingerSegmentY == 0)
        {
            if (fingerSegmentX > 0)
            {
                Debug.Log("右");
                // A right swipe checks the live position, so it is refused once Content is at x 0
                // or beyond.
                if (Content.transform.localPosition.x < 0)
                {
                    SliderNumber--;
                    ContentX += 670;
                    Content.transform.DOLocalMoveX(ContentX, 0.3f);
                }
            }
            else
            {
                Debug.Log("左");
                Debug.Log(Content.transform.GetComponent<RectTransform>().localPosition.x);
                // With N apps, SliderNumber rises from 0 to at most N - 1. For N = 3 it goes 0 to
                // 1 to 2, and at 2 the test 2 <= 1 fails.
                if (SliderNumber <= Content.GetComponent<GridLayoutGroup>().constraintCount - 2)
                {
                    SliderNumber++;
                    ContentX -= 670;
                    Debug.Log(2);
                    Content.transform.DOLocalMoveX(ContentX, 0.3f);
                }
            }
        }
    }
}
