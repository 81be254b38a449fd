/*
 * Static Android helpers: one parses the OS version from SystemInfo.operatingSystem, and two
 * launch the system package installer for an APK through AndroidJavaClass and AndroidJavaObject
 * calls. The version parser returns 7.0 with an error message when it cannot read the text. The
 * installers log and return false when any Java call throws. InstallAPK passes a plain file Uri
 * from Uri.fromFile and names the installer activity explicitly. InstallAPK2 gets a content Uri
 * from the support-library FileProvider and grants read permission.
 */
using System;
using UnityEngine;

public class OsPlatform {

    private const string Prefix = "Android OS ";


    /// <summary>
    /// The version is the text between the prefix and the first '/'. For "Android OS 8.1.0 /
    /// API-27", the slice "8.1.0 " fails to parse, so only the major part is kept: "8" becomes
    /// "8.0" and returns 8.
    /// </summary>
    public static float GetAndroidOsVersion(out string error) {
        error = string.Empty;
        string operatingSystem = SystemInfo.operatingSystem;
        // IndexOf is 0 only when the text starts with the prefix; an absent prefix gives -1.
        if (operatingSystem.IndexOf(Prefix) != 0) {
            error = "错误的安卓版本信息:" + operatingSystem;
            return 7.0f;
        }
        int start = Prefix.Length;
        int end = operatingSystem.IndexOf('/');
        string s = operatingSystem.Substring(start, end - start);
        float version;
        if (Single.TryParse(s, out version)) {
            return version;
        }
        else {
            string[] sp = s.Split('.');
            if (Single.TryParse(sp[0] + ".0", out version)) {
                return version;
            }
        }
        error = "获取安卓版本号失败:" + operatingSystem;
        return 7.0f;
    }
    //安装apk
    public static bool InstallAPK(string path) {
        try {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            string ACTION_VIEW = intentClass.GetStatic<string>("ACTION_VIEW");
            int FLAG_ACTIVITY_NEW_TASK = intentClass.GetStatic<int>("FLAG_ACTIVITY_NEW_TASK");//获取常量
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", ACTION_VIEW);

            AndroidJavaObject javaObject = new AndroidJavaObject("java.io.File", path);

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", javaObject);

            // This MIME type marks the data as an installable Android package.
            intentObject.Call<AndroidJavaObject>("setDataAndType", uriObject, "application/vnd.android.package-archive");
            intentObject.Call<AndroidJavaObject>("addFlags", FLAG_ACTIVITY_NEW_TASK);
            // Targets one named installer activity. If the device lacks it, startActivity throws,
            // which the catch turns into false.
            intentObject.Call<AndroidJavaObject>("setClassName", "com.android.packageinstaller", "com.android.packageinstaller.PackageInstallerActivity");

            AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jobj = jo.GetStatic<AndroidJavaObject>("currentActivity");
            // Returns true once the intent is handed to Unity's current activity, not when
            // installation finishes.
            jobj.Call("startActivity", intentObject);
            return true;
        }
        catch (Exception e) {
            Debug.Log("Error:" + e.Message + "--" + e.StackTrace);
            Debug.Log(e);
            return false;
        }
    }
    public static bool InstallAPK2(string path) {
        try {
            AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jobj = jo.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject applicationContext = jobj.Call<AndroidJavaObject>("getApplicationContext");
            string packageName = applicationContext.Call<string>("getPackageName");
            // FileProvider.getUriForFile only accepts an authority declared for a provider in the
            // app's manifest.
            string AUTHORITY = packageName + ".fileprovider";

            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            string ACTION_VIEW = intentClass.GetStatic<string>("ACTION_VIEW");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", ACTION_VIEW);
            int FLAG_ACTIVITY_NEW_TASK = intentClass.GetStatic<int>("FLAG_ACTIVITY_NEW_TASK");
            int FLAG_GRANT_READ_URI_PERMISSION = intentClass.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION");

            AndroidJavaObject javaObject = new AndroidJavaObject("java.io.File", path);

            // If the support-library FileProvider class is not present, the Java lookup throws and
            // the method returns false.
            AndroidJavaClass FileProviderClass = new AndroidJavaClass("android.support.v4.content.FileProvider");
            AndroidJavaObject uriObject = FileProviderClass.CallStatic<AndroidJavaObject>("getUriForFile", applicationContext, AUTHORITY, javaObject);

            intentObject.Call<AndroidJavaObject>("setDataAndType", uriObject, "application/vnd.android.package-archive");
            intentObject.Call<AndroidJavaObject>("addFlags", FLAG_ACTIVITY_NEW_TASK);
            // The read grant lets the installer open the content Uri, which it could not read
            // otherwise.
            intentObject.Call<AndroidJavaObject>("addFlags", FLAG_GRANT_READ_URI_PERMISSION);
            jobj.Call("startActivity", intentObject);
            return true;
        }
        catch (Exception e) {
            string message = "Error:" + e.Message + "\n" + e.StackTrace;
            Debug.Log(message);
            Debug.Log(e);
            return false;
        }
    }
}
