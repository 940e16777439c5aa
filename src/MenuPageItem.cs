/*
 * One leaf of a flipping menu book, holding four food slots. SetPageData fills the slots from a
 * four-entry array and swaps the icon for a localised coming-soon text when every entry is null.
 * The page turns by rotating about Y between 0 and 180 degrees; PageToLeft and PageToRight snap to
 * those angles. The tween methods animate the turn over one second, and once the page passes 90
 * degrees they counter-rotate the slots and call halfComplete, letting the caller swap content
 * while the page is edge-on. OnClose resets the rotation and the slots.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuPageItem : MonoBehaviour
{   
    public int pageIndex { get; set; }

    /// <summary>
    /// Filled in Awake from children FoodItem1 to FoodItem4, so slot 0 to 3 matches position 0 to 3
    /// of the array given to SetPageData.
    /// </summary>
    private MenuFoodItem[] pageItems = new MenuFoodItem[4];

    private GameObject obj_IconImg;

    private Text txt_TipsCoomingsoon;

    private Vector3 vec_TweenLeft = new Vector3(0, 180, 0);
    private Vector3 vec_TweenRight = Vector3.zero;

    private bool allIsNull;

    public void Awake()
    {
        for (int i = 1; i < 5; i++)
        {
            var item = transform.Find(string.Format("FoodItem{0}", i));
            pageItems[i - 1] = item.GetComponent<MenuFoodItem>() ?? item.gameObject.AddComponent<MenuFoodItem>();
        }

        txt_TipsCoomingsoon = transform.Find("txt_CoomingSoon").GetComponent<Text>();
        obj_IconImg = transform.Find("Icon_Img").gameObject;
        txt_TipsCoomingsoon.gameObject.SetActive(false);
    }

    public void SetPageData(FoodData[] foodDatas)
    {
        allIsNull = true;

        if (foodDatas == null)
        {
            throw new Exception("菜单页传入的菜品集合为空");
        }

        // A wrong length logs and returns before any slot is touched, leaving the page showing its
        // previous content.
        if (foodDatas.Length != 4)
        {
            Log.LogErr("菜单页传入的菜品集合长度有误：   lenght:  " + foodDatas.Length);
            return;
        }

        for (int i = 0; i < foodDatas.Length; i++)
        {
            if (foodDatas[i] == null)
            {
                pageItems[i].SetNull();
            }
            else
            {
                allIsNull = false;
                pageItems[i].SetData(foodDatas[i]);
            }
        }

        // Example: four nulls keep allIsNull true, so the icon hides and the coming-soon text
        // shows; a single non-null entry keeps the icon and hides the text.
        if (allIsNull)
        {
            obj_IconImg.SetActive(false);
            txt_TipsCoomingsoon.gameObject.SetActive(true);
            txt_TipsCoomingsoon.text = LanguageComponent.GetMultilingual(ErrorCode.err_Coomingsoon);
        }
        else
        {
            obj_IconImg.SetActive(true);
            txt_TipsCoomingsoon.gameObject.SetActive(false);
        }
    }

    public void SetNull()
    {
        for (int i = 0; i < pageItems.Length; i++)
        {
            pageItems[i].SetNull();
        }
    }

    public void OnMenuFoodItemTips(int fooddataId)
    {
        for (int i = 0; i < pageItems.Length; i++)
        {
            if (pageItems[i].currentFoodData == null)
            {
                continue;
            }
            
            if (pageItems[i].currentFoodData.Id == fooddataId)
            {
                // Only the first slot whose Id matches plays its tip; the flag tells it whether
                // this is page 0.
                pageItems[i].ItemTipsTween(pageIndex == 0);
                return;
            }
        }
    }

    public void PageToLeft()
    {
        transform.localEulerAngles = vec_TweenLeft;
        for (int i = 0; i < pageItems.Length; i++)
        {
            // The slots are turned -180 so that, with the page itself at 180, their faces still
            // read the right way round.
            pageItems[i].transform.localEulerAngles = new Vector3(0, -180, 0);
        }
    }

    public void PageToRight()
    {
        transform.localEulerAngles = vec_TweenRight;
        for (int i = 0; i < pageItems.Length; i++)
        {
            pageItems[i].transform.localEulerAngles = Vector3.zero;
        }
    }

    private Tween tween_Left;

    public void PageTweenleft(Action complete, Action halfComplete = null)
    {
        bool halfInvoke = false;
        tween_Left = transform.DOLocalRotate(vec_TweenLeft, 1f).OnUpdate(() =>
        {
            // halfInvoke limits this to one call per tween although OnUpdate runs every frame;
            // without a halfComplete the slots are not counter-rotated.
            if (transform.eulerAngles.y >= 90 && !halfInvoke)
            {
                halfInvoke = true;
                if (halfComplete != null)
                {
                    for (int i = 0; i < pageItems.Length; i++)
                    {
                        pageItems[i].transform.localEulerAngles = new Vector3(0, -180, 0);
                    }

                    halfComplete();
                }
            }
        });

        tween_Left.OnComplete(() =>
        {
            if (complete != null)
            {
                complete();
            }
        });
    }

    private Tween tween_Right;

    public void PageTweenRight(Action complete, Action halfComplete = null)
    {
        bool halfInvoke = false;
        tween_Right = transform.DOLocalRotate(vec_TweenRight, 1f).OnUpdate(() =>
        {
            // Turning back starts near 180, so the trigger is the first frame at or below 90.
            if (transform.eulerAngles.y <= 90 && !halfInvoke)
            {
                halfInvoke = true;
                if (halfComplete != null)
                {
                    for (int i = 0; i < pageItems.Length; i++)
                    {
                        pageItems[i].transform.localEulerAngles = Vector3.zero;
                    }

                    halfComplete();
                }
            }
        });

        tween_Right.OnComplete(() =>
        {
            if (complete != null)
            {
                complete();
            }
        });
    }

    public void OnClose()
    {
        // Returns the page to the unturned state that SetData expects on the next open.
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        txt_TipsCoomingsoon.gameObject.SetActive(false);
        for (int i = 0; i < pageItems.Length; i++)
        {
            pageItems[i].OnClose();
        }
    }
}
