/*
 * Captures the current screen into a texture and sprite, then saves that capture as a PNG in a
 * platform-dependent screenshots folder. On Android it also asks a native activity class to rescan
 * the file or to open a share view. CaptureScreenshot must run before SaveTexture2DToPhoto, which
 * reuses the last capture. Saving writes the file, then ScanFile reports the name and path through
 * the stored callback.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
///  截图并分享至IOS/安卓相册组件.
/// </summary>
public class ShareComponent : MonoBehaviour
{
    public const string IOSShareLinke = @"https://www.baidu.com/";
    //安卓native类
    private const string androidFullName = "com.torrovo.happykitchenworld.free.UnityPlayerActivity";

    /// <summary>
    /// 存储图片的地址.
    /// </summary>
    /// <value>The photo path.</value>
    string TexturePath
    {
        get
        {
            string path = string.Empty;
            // Only Android, iOS and the editor get a folder. Any other platform value leaves the
            // path empty.
            switch (GameConst.CurrentPlatform)
            {
                case (int)PlatformType.ANDROID:
                    Log.LogErr("当前平台安卓...");
                    // Keeps the part of the persistent data path before "Android" and appends the
                    // Pictures/Screenshots folder, so the path must contain "Android".
                    path = Application.persistentDataPath.Substring(0, Application.persistentDataPath.IndexOf("Android")) + "/Pictures/Screenshots/";
                    break;
                case (int)PlatformType.IOS:
                    Log.LogErr("当前平台IOS...");
                    path = Application.persistentDataPath + "/Screenshots/";
                    break;
                case (int)PlatformType.EDITOR:
                    Log.LogErr("当前编辑器...");
                    path = Application.dataPath + "/Screenshots/";
                    break;
            }

            return path;
        }
    }

    /// <summary>
    /// 当前的捕获的图片的sprite.
    /// </summary>
    private Sprite currentCapSprite;
    /// <summary>
    /// 当前捕获的截图.
    /// </summary>
    private Texture2D currentTexture2D = null;

    private Action<Sprite> captureScreenshotCompolete = null;
    /// <summary>
    /// 捕获图片.
    /// </summary>
    /// <param name="complete">Complete.</param>
    public void CaptureScreenshot(Action<Sprite> complete)
    {
        captureScreenshotCompolete = complete;
        StartCoroutine(CutImage());
    }

    IEnumerator CutImage()
    {
        // The previous sprite and texture are destroyed before a new capture replaces them, so
        // only one capture is held at a time.
        if (currentTexture2D != null) { Destroy(currentCapSprite); Destroy(currentTexture2D); }
        currentTexture2D = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        // Pixels are read after the frame has finished rendering, so the capture holds the whole
        // rendered frame.
        yield return new WaitForEndOfFrame();
        // The full screen is copied into the texture at 0,0, and Apply uploads it before the
        // sprite is built. The sprite's pivot is its bottom-left corner.
        currentTexture2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
        currentTexture2D.Apply();
        currentCapSprite = Sprite.Create(currentTexture2D, new Rect(0, 0, currentTexture2D.width, currentTexture2D.height), Vector2.zero);

        captureScreenshotCompolete?.Invoke(currentCapSprite);
        yield return currentTexture2D;
    }
    /// <summary>
    /// 由上面捕获的数据保存为图片.
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="complete"></param> 
    public void SaveTexture2DToPhoto(string _name, Action<string, string> complete = null)
    {
        // Needs an earlier CaptureScreenshot. Without one it only logs and returns, and complete
        // is never called.
        if (currentTexture2D == null) { Log.LogErr("没有进行截图不能保存文件....."); return; }
        savePhotoComplete = complete;

        byte[] bytes = currentTexture2D.EncodeToPNG();

        string path = TexturePath;
        string newPath = path + _name + ".png";
        Log.LogErr("保存截图文件的路径为：   " + path);

        // An existing file with the same name is deleted before the new one is written.
        if (Directory.Exists(path))
        {
            if ((File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory)
            {
                //删除旧的截图文件
                File.Delete(newPath);
            }
            else
            {
                //删除文件
                File.Delete(path);
            }
        }

        // The folder is created on the first save.
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        StartCoroutine(SavePhoto(bytes, _name, newPath));
    }

    /// <summary>
    /// 保存完毕回调.
    /// </summary>
    Action<string, string> savePhotoComplete = null;

    /// <summary>
    /// 保存图片至本地文件夹.
    /// </summary>
    /// <param name="byt"></param>
    /// <param name="name"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    IEnumerator SavePhoto(byte[] byt, string name, string path)
    {
        Log.LogErr("开始写入文件.............");
        // The write is synchronous; the yield only delays the scan by one frame.
        File.WriteAllBytes(path, byt);
        yield return byt;
        Log.LogErr("写入文件完成..............");

        ScanFile(name, path);
    }

    /// <summary>
    /// 刷新相册.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="path">Path.</param>
    void ScanFile(string name, string path)
    {
        // On any platform other than Android, the callback runs at once with the given name and
        // the full file path.
        if (GameConst.CurrentPlatform != (int)PlatformType.ANDROID) { savePhotoComplete?.Invoke(name, path); return; }
        using (AndroidJavaClass ajc = new AndroidJavaClass(androidFullName))
        {
            Log.LogErr("刷新安卓相册.......");
            // The native class's static scanFile is called with the file path so the gallery lists
            // the new picture.
            ajc.CallStatic("scanFile", path);
            savePhotoComplete?.Invoke(name, path);
        }
    }

    /// <summary>
    /// 分享至安卓.
    /// </summary>
    /// <param name="path"></param>
    public void OnShare(string path, string name, bool isEmail, Action complete = null)
    {
        using (AndroidJavaClass ajc = new AndroidJavaClass(androidFullName))
        {
            // Calls the native static onShareView with the path and the email flag. complete runs
            // right after that call returns. Unlike ScanFile, there is no platform check here.
            ajc.CallStatic("onShareView", path, isEmail);
            complete?.Invoke();
        }
    }
}
