/*
 * Shows a guide overlay that highlights one button. GuideStepMove takes the button directly, or
 * resolves it from GuideData's view name and '&'-separated child path. SetFollowBtn refreshes the
 * view, moves the mask item and the border onto the button, and gives its Image to
 * EventPenetrateTool as the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideComponent : UIBaseComponent {

    private Image followImg;
    private EventPenetrateTool eventPenetrateTool;
    private GuideItem guideItem;


    private Transform trans_Boder;

    string[] btnUrls;

    public override void InitViewInfo() {
        base.InitViewInfo();

        eventPenetrateTool = transform.GetComponent<EventPenetrateTool>();

        guideItem = transform.Find("MaskItem").GetComponent<GuideItem>();

        this.trans_Boder = transform.Find("Img_Border");

        // Scale factors read only by SetMaskMaterialCenterPostion; for example, a 1920×1080 screen
        // gives 1580 / 1920 ≈ 0.82 and 1080 / 720 = 1.5.
        rotate_With = 1580f / Screen.width;
        rotate_Height = Screen.height * 1.0f / 720;

    }

    float rotate_With;
    float rotate_Height;

    public void GuideStepMove(GuideData guideData)
    {
        if (guideData == null)
        {
            return;
        }
        SetFollowBtn(GetFollowBtnByGuideData(guideData));
    }

    public void GuideStepMove(Button btn_Follow)
    {
        if (btn_Follow == null)
        {
            return;
        }
        SetFollowBtn(btn_Follow);
    }


    public void SetFollowBtn(Button followButton)
    {
        OnFresh();

        guideItem.SetFollowButton(followButton);

        if (followButton != null)
        {
            // With a null button the border keeps its old position and the penetration target is
            // cleared.
            trans_Boder.position = followButton.transform.position;
        }

        if (followButton != null)
        {
            followImg = followButton.GetComponent<Image>();
        }
        else
        {
            followImg = null;
        }
        eventPenetrateTool.Target = followImg;
    }

    private void SetMaskMaterialCenterPostion(Button btn)
    {
        if (btn == null)
        {
            Log.LogErr("引导按钮为空");
            return;
        }

        // Converts the button to screen coordinates, scales them, shifts them by 790 horizontally
        // and by half the screen height vertically, and only logs each stage.
        Vector3 screen = Camera.main.WorldToScreenPoint(btn.transform.position);
        Log.LogErr(screen);

        screen.x *= rotate_With;
        screen.y *= rotate_Height;

        Log.LogErr(screen);

        screen.x -= 790f;
        screen.y -= Screen.height / 2f;
        Log.LogErr(screen);
    }

    Button GetFollowBtnByGuideData(GuideData guideData)
    {
        // Looks up the instantiated view by name plus "(Clone)", the suffix Unity gives
        // instantiated copies; GameObject.Find returns only active objects.
        GameObject parentObj = GameObject.Find(guideData.View + "(Clone)");

        if (parentObj == null)
        {
            Log.LogErr("没有找到对应名称的界面 "  + guideData.View + "(Clone)");
            return null;
        }

        Transform parent = parentObj.transform;
        Transform currentTrans = parent;

        // For example, Follow "Bottom&Btn_Start" runs Find("Bottom") and then Find("Btn_Start")
        // under the view. Any missing segment returns null.
        btnUrls = guideData.Follow.Split(new char[] { '&' });
        for (int i = 0; i < btnUrls.Length; i++)
        {
            currentTrans = currentTrans.Find(btnUrls[i]);
            if (currentTrans == null) return null;
        }
        Log.LogErr("查找的路径：  " + guideData.Follow + "  , 查找到的按钮的名称; " + currentTrans.name);
        return currentTrans.GetComponent<Button>();

    }

}
