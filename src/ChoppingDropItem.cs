/*
 * Shows the food image being wrapped and counts the stuffings pushed into it. ChangeFoodSprite
 * sets the skin sprite and the required stuffing count. Each ChangeFoodItemSprite call swaps in
 * the step's picture and adds one to the counter. It then calls either the per-stuffing callback
 * or, once the target is reached, the final one. The SetBiaopi setters switch to the initial or
 * finished skin, and OnClose zeroes the counter and hides the image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChoppingDropItem : MonoBehaviour
{
    private Image img_ChoppingFood;

    /**表示馅料的数量***/
    private int stuffingtCount;

    private int pushStuffingtCount;

    private Sprite sprite_InitBiaopi;

    private StepEndData stepEndData;


    /**烘焙的食物item***/
    public bool Show
    {
        set { img_ChoppingFood.gameObject.SetActive(value); }
    }


    /**初始话值***/
    public bool SetBiaopiToInit
    {
        set
        {
            // Nothing to restore until ChangeFoodSprite has cached a skin sprite; a false value is
            // ignored as well.
            if (sprite_InitBiaopi == null)
            {
                return;
            }

            if (!value)
            {
                return;
            }

            img_ChoppingFood.sprite = sprite_InitBiaopi;
            img_ChoppingFood.SetNativeSize();
        }
    }

    /**重置表皮完成值***/
    public bool SetBiaopiToEnd
    {
        set
        {
            if (!value)
            {
                return;
            }

            if (stepEndData == null)
            {
                Log.LogErr("最终的表皮数据为空..........");
                return;
            }

            img_ChoppingFood.sprite = stepEndData.EndSprite;
            img_ChoppingFood.SetNativeSize();
        }
    }

    private void Awake()
    {
        img_ChoppingFood = transform.GetComponent<Image>();
        Show = false;
    }

    public void ChangeFoodSprite(StepData stepData, StepEndData _stependdata, int _stuffingtCount)
    {
        stepEndData = _stependdata; 
        // A BiaoPi of 0 means no skin: the image stays active but fully transparent and has no
        // sprite.
        if (stepData.BiaoPi == 0)
        {
            img_ChoppingFood.sprite = null;
            img_ChoppingFood.color = new Color(1, 1, 1, 0);
        }
        else
        {
            img_ChoppingFood.color = Color.white;
            sprite_InitBiaopi = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.BiaoPi);
            img_ChoppingFood.sprite = sprite_InitBiaopi;
        }

        img_ChoppingFood.SetNativeSize();

        // The push counter is not reset here, so OnClose must run between rounds or earlier pushes
        // carry over.
        stuffingtCount = _stuffingtCount;
        Log.LogErr(string.Format("需要包 {0} 个馅料", stuffingtCount));

        Show = true;
    }

    /**塞入馅料***/
    public void ChangeFoodItemSprite(StepData stepData, Action singleComplete = null,Action complete = null)
    {
        // AfterPic takes priority over CreatePic; when both are 0 the current sprite is kept and
        // only colour and size are reset.
        if (stepData.AfterPic != 0)
        {
            Log.LogErr(SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.AfterPic).name);
            img_ChoppingFood.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.AfterPic);
        }
        else if (stepData.CreatePic != 0)
        {
            img_ChoppingFood.sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.CreatePic);
        }

        img_ChoppingFood.color = Color.white;
        img_ChoppingFood.SetNativeSize();

        pushStuffingtCount++;

        // Example: with a count of 3, the first two calls run singleComplete and the third runs
        // complete; a count of 0 makes the very first call run complete.
        if (pushStuffingtCount >= stuffingtCount)
        {
            Log.LogErr(string.Format("放完了馅料，当前的馅料的数量为： {0}", pushStuffingtCount));
            complete?.Invoke();
        }
        else
        {
            singleComplete?.Invoke();
        }

        Show = true;
    }

    public void OnClose() 
    {
        pushStuffingtCount = 0;
        Show = false;
    }
}
