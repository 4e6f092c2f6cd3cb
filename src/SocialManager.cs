/*
 * Shares a screenshot: a coroutine captures the screen under a timestamped PNG name, waits for the
 * end of the frame and then one more second. It then passes a fixed message, a URL and the file's
 * persistent-data path to SocialConnector's share call.
 */
using UnityEngine;
using System.Collections;
using SocialConnector;


public class SocialManager : MonoBehaviour {

    public void Share()
    {
        StartCoroutine(ShareScreenShot());
    }

    IEnumerator ShareScreenShot()
    {
        string fileName = System.DateTime.Now.ToString("ScreenShot yyyy-MM-dd HH.mm.ss") + ".png";
        string imagePath = Application.persistentDataPath + "/" + fileName;
        Application.CaptureScreenshot(fileName);
        yield return new WaitForEndOfFrame();
        string text = "こんな武器ができました！\n#ツインスミス #twinsmith\n";
        string URL = "https://play.google.com/store/apps/details?id=com.LorvoNo.TwinSmith";
        yield return new WaitForSeconds(1.0f);
        SocialConnector.SocialConnector.Share(text, URL, imagePath);
    }
}
