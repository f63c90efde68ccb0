/*
 * Calls Android APIs through Unity's Java bridge, starting from the activity exposed by
 * UnityPlayer. One method scans the installed packages for an exact package name, and the other
 * puts text on the system clipboard as plain-text ClipData.
 */
using UnityEngine;

public class AndroidUtils
{
    public static bool CheckPackageAppIsPresent(string package)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject toastActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject pm = toastActivity.Call<AndroidJavaObject>("getPackageManager");
        // Flag 0 asks for basic PackageInfo entries; the result is a Java List read through size
        // and get.
        AndroidJavaObject appList = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);

        int size = appList.Call<int>("size");
        for (int i = 0; i < size; i++)
        {
            // Each element's Java reference is disposed at the end of its iteration, including
            // when a match returns early.
            using (AndroidJavaObject app = appList.Call<AndroidJavaObject>("get", i))
            {
                string packageName = app.Get<string>("packageName");

                // A CompareTo result of 0 means the names are equal; an empty list or no match
                // falls through to false.
                if(packageName.CompareTo(package) == 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static void CopyToClipboard(string clipText)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaClass jcCB = new AndroidJavaClass("android.content.ClipboardManager");
        AndroidJavaClass jcClip = new AndroidJavaClass("android.content.ClipData");
 
        // Get the current unity activity
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
 
        // Call the getSystemService and pass your desired service, in this case its ClipboardService
        AndroidJavaObject activityContext =
            jo.Call<AndroidJavaObject> ("getApplicationContext");
 
        AndroidJavaObject jcB =  activityContext.Call<AndroidJavaObject>("getSystemService", "clipboard");
 
        // set label and text value
        AndroidJavaObject jcVal =
            jcClip.CallStatic <AndroidJavaObject> ("newPlainText", "label", clipText);
 
        // Finally add the data into clipboard
        jcB.Call ("setPrimaryClip", jcVal);
    }
}
