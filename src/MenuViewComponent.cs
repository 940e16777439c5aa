/*
 * Runs the menu book panel: four MenuPageItem pages shown as a two-page spread, filled from
 * ReadExcelHelper's food table eight entries at a time. SetData pauses the main view's
 * PersonClientControl, resets to the first spread and plays the enter tween, optionally jumping to
 * a given food's page afterwards. The left and right buttons each turn one leaf through
 * MenuPageItem's tweens. At the tween's midpoint pageIndex moves and the two visible pages are
 * refilled; at its end the next page is raised in draw order. UnlockClick blocks input while
 * tweens run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MenuViewComponent : UIBaseComponent
{
    private Transform trans_BG;
    private Transform trans_Border;
    private Transform trans_Center;
    private Transform trans_TitleBg;

    private Button btn_Left;
    private Button btn_Right;
    private Button btn_Close;

    private GameObject obj_Title_CN;
    private GameObject obj_Title_EN;

    private Image img_Mask;

    private Color color_MaskInit;

    /*一页放四个菜***/

    private FoodData[] foodDatas1 = new FoodData[4];
    private FoodData[] foodDatas2 = new FoodData[4];
    /// <summary>
    /// Eight slots for the two visible pages; foodDatas1 and foodDatas2 receive its first and
    /// second halves.
    /// </summary>
    private FoodData[] foodDatas = new FoodData[8];

    private int CurrentGuideId;

    /**停留在第几页**/
    private int pageIndex;

    /*当前显示的两页菜单*/
    private int[] currentShowIndexs = new int[2];

    /*用来存储菜*/
    private Dictionary<int, MenuPageItem> menuPageItemDic = new Dictionary<int, MenuPageItem>();

    /// <summary>
    /// Snapshot of the page keys 0 to 3 taken after the dictionary is built, used to visit every
    /// page in key order.
    /// </summary>
    private int[] keys;

    private Color color_Show;

    private Color color_Hidle;

    private KeyValuePair<int, MenuPageItem> pageTurning;
    private KeyValuePair<int, MenuPageItem> pageOnTop;

    private MainViewComponnent mainViewComponnent;

    public bool UnlockClick { get; set; }

    public override void InitViewInfo()
    {
        base.InitViewInfo();

        trans_BG = transform.Find("Bg");
        img_Mask = transform.GetComponent<Image>();
        color_MaskInit = img_Mask.color;
        trans_Border = trans_BG.Find("Border");
        trans_Center = trans_BG.Find("Center");
        trans_TitleBg = trans_Border.Find("Title_Bg");
        obj_Title_CN = trans_TitleBg.Find("Img_Title_CN").gameObject;
        obj_Title_EN = trans_TitleBg.Find("Img_Title_EN").gameObject;
        btn_Left = trans_Border.Find("Btn_Left").GetComponent<Button>();
        btn_Right = trans_Border.Find("Btn_Right").GetComponent<Button>();
        btn_Close = trans_Border.Find("Btn_Close").GetComponent<Button>();

        btn_Left.onClick.AddListener(() => { OnBtnClick(btn_Left); });
        btn_Right.onClick.AddListener(() => { OnBtnClick(btn_Right); });
        btn_Close.onClick.AddListener(() => { OnBtnClick(btn_Close); });

        // The pages are only looked up and registered on the first initialisation; later calls
        // reuse the same dictionary.
        if (menuPageItemDic.Count == 0)
        {
            for (int i = 1; i < 5; i++)
            {
                var item = trans_Center.Find(string.Format("Page{0}", i));
                var menuPageItem = item.GetComponent<MenuPageItem>() ?? item.gameObject.AddComponent<MenuPageItem>();
                menuPageItem.pageIndex = i - 1;
                menuPageItemDic[i - 1] = menuPageItem;
            }
        }

        keys = menuPageItemDic.Keys.ToArray();

        color_Show = img_Mask.color;
        color_Hidle = color_Show;
        color_Hidle.a = 0;
    }

    public void SetData(FoodData foodData = null, int GuideId = 0)
    {
        img_Mask.color = color_MaskInit;

        if (mainViewComponnent == null)
        {
            mainViewComponnent = Game.Scene.GetComponent<UIComponent>().Get("View&UIMain_Panel&Mediu")
                .GetComponent<MainViewComponnent>();
        }

        // The main view is paused while the menu is open; LevelTween shows it again when the menu
        // closes.
        mainViewComponnent.InShow = false;

        mainViewComponnent.PersonClientControl.OnPause(true);

        if (GameConst.CurrentLanguageType == (int)LanguageType.Chinese)
        {
            obj_Title_CN.gameObject.SetActive(true);
            obj_Title_EN.gameObject.SetActive(false);
        }
        else
        {
            obj_Title_CN.gameObject.SetActive(false);
            obj_Title_EN.gameObject.SetActive(true);
        }

        pageIndex = 0;

        CurrentGuideId = GuideId;

        GetCurrnetShowData();

        currentShowIndexs[0] = 0;
        currentShowIndexs[1] = 1;

        // Raising page 0 and then page 1 to the last sibling leaves page 1 drawn topmost with page
        // 0 just beneath it.
        pageTurning =
            menuPageItemDic.ElementAt(0);
        pageTurning.Value.transform.SetSiblingIndex(trans_Center.childCount - 1);
        pageOnTop =
            menuPageItemDic.ElementAt(1);
        pageOnTop.Value.transform.SetSiblingIndex(trans_Center.childCount - 1);
        SetCurrentShowData();
        
        btn_Left.gameObject.SetActive(false);
        btn_Right.gameObject.SetActive(true);
        
        SoundSystem.PlaySound(Enum_Sound.Submit);

        if (foodData == null)
        {
            EnterTween();
        }
        else
        {
            EnterTween(() => { ShowPageDataByFoodData(foodData); });
        }
    }

    public void FreshCurrentPage()
    {
        GetCurrnetShowData();
        SetCurrentShowData();
    }

    private void OnBtnClick(Button sender)
    {
        if (!UnlockClick)
        {
            return;
        }
        
        SoundSystem.PlaySound(Enum_Sound.Button);

        if (sender == btn_Left)
        {
            if (!btn_Right.gameObject.activeSelf)
            {
                btn_Right.gameObject.SetActive(true);
            }

            // The check uses the index before the turn: from pageIndex 1 the turn lands on 0, the
            // first spread, so the left button hides.
            if (pageIndex <= 1)
            {
                btn_Left.gameObject.SetActive(false);
            }

            UnlockClick = false;
            
            TweenEffect.BtnClickEffect(btn_Left, false, () =>
            {
                ChagePageShowToRight(() => { UnlockClick = true; });
            });
        }
        else if (sender == btn_Right)
        {
            if (!btn_Left.gameObject.activeSelf)
            {
                btn_Left.gameObject.SetActive(true);
            }

            // With four pages, Count - 3 is 1: turning right from pageIndex 1 reaches 2, whose
            // spread shows pages 2 and 3, so the right button hides.
            if (pageIndex >= menuPageItemDic.Count - 3)
            {
                btn_Right.gameObject.SetActive(false);
            }

            UnlockClick = false;
            
            TweenEffect.BtnClickEffect(btn_Right, false, () =>
            {
                ChangePageShowToLeft(() => { UnlockClick = true; });
            });
        }
        else if (sender == btn_Close)
        {
            //显示主界面
            TweenEffect.BtnClickEffect(btn_Close, false, () =>
            {
                LevelTween();
            });
        }
    }

    private void ChangePageShowToLeft(Action complete = null)
    {
        // The leaf at pageIndex + 1 turns over to the left; raising it first keeps it drawn above
        // the pages it sweeps across.
        pageTurning =
            menuPageItemDic.ElementAt(pageIndex + 1);
        pageTurning.Value.transform.SetSiblingIndex(trans_Center.childCount - 1);
        SoundSystem.PlaySound(42);
        pageTurning.Value.PageTweenleft(() =>
        {
            //补一张到左下边
            pageOnTop =
                menuPageItemDic.ElementAt(pageIndex + 1);
            // After the turn, pageIndex + 1 is the new right-hand page and is raised above the
            // leaf that just landed.
            pageOnTop.Value.transform.SetSiblingIndex(trans_Center.childCount - 1);
            complete?.Invoke();
        }, () =>
        {
            //设置模型为标定的位置
            pageIndex++;

            //设置页面的显示数据
            GetCurrnetShowData();

            //设置当前标定的页索引
            currentShowIndexs[0] = pageIndex;
            currentShowIndexs[1] = pageIndex + 1;
            // Runs at the midpoint while the leaf is edge-on. Example: going from pageIndex 0 to 1
            // reloads foods 8 to 15, so page 1 (the turning leaf, now on the left) gets 8 to 11
            // and page 2 gets 12 to 15.
            SetCurrentShowData();
        });
    }

    private void ChagePageShowToRight(Action complete = null)
    {
        pageTurning =
            menuPageItemDic.ElementAt(pageIndex);
        pageTurning.Value.transform.SetSiblingIndex(trans_Center.childCount - 1);
        SoundSystem.PlaySound(42);
        pageTurning.Value.PageTweenRight(() =>
        {
            //补一张到左下边
            pageOnTop =
                menuPageItemDic.ElementAt(pageIndex);
            pageOnTop.Value.transform.SetSiblingIndex(trans_Center.childCount - 1);
            complete?.Invoke();
        }, () =>
        {
            //设置模型为标定的位置
            pageIndex--;

            //设置页面的显示数据
            GetCurrnetShowData();

            //设置当前标定的页索引
            currentShowIndexs[0] = pageIndex;
            // pageTurning.Key is the old pageIndex, one above the new one, so this equals
            // pageIndex + 1.
            currentShowIndexs[1] = pageTurning.Key;
            SetCurrentShowData();
        });
    }

    /**获取当前显示的两页数据 **/
    private void GetCurrnetShowData()
    {
        // Reads eight consecutive entries by position in FoodDataDic, starting at pageIndex * 8;
        // positions past the end become null. Example: with 10 foods and pageIndex 1, the slots
        // get foods 8 and 9 then six nulls, so the second page is all null and shows the
        // coming-soon text.
        int index = 0;
        for (int i = pageIndex * foodDatas.Length;
            i < pageIndex * foodDatas.Length + foodDatas.Length;
            i++)
        {
            if (i > ReadExcelHelper.Instacne.FoodDataDic.Count - 1)
            {
                foodDatas[index] = null;
            }
            else
            {
                foodDatas[index] = ReadExcelHelper.Instacne.FoodDataDic.ElementAt(i).Value;
            }

            index++;
        }

        for (int i = 0; i < foodDatas1.Length; i++)
        {
            foodDatas1[i] = foodDatas[i];
        }

        for (int i = 0; i < foodDatas2.Length; i++)
        {
            foodDatas2[i] = foodDatas[i + foodDatas1.Length];
        }

        LogData();
    }

    private void LogData()
    {
    }

    /**获取设置当前开始显示的数据**/
    private void SetCurrentShowData()
    {
        menuPageItemDic[currentShowIndexs[0]].SetPageData(foodDatas1);
        menuPageItemDic[currentShowIndexs[1]].SetPageData(foodDatas2);
    }


    private void ShowPageDataByFoodData(FoodData foodData)
    {
        // Integer division maps the food's position to a spread: position 11 gives 11 / 8 = 1. A
        // food absent from AllFoodId gives -1 / 8 = 0, the first spread.
        pageIndex = ReadExcelHelper.Instacne.AllFoodId.IndexOf(foodData.Id) / foodDatas.Length;
        Log.LogErr(string.Format(" 菜品在序列中的索引:   {0}   菜品的页数索引：  {1}",
            ReadExcelHelper.Instacne.AllFoodId.IndexOf(foodData.Id), pageIndex));
        GetCurrnetShowData();
        currentShowIndexs[0] = pageIndex;
        currentShowIndexs[1] = pageIndex + 1;
        // pageIndex + 1 must be a page key, so with four pages this needs pageIndex of at most 2.
        menuPageItemDic[pageIndex].transform.SetSiblingIndex(trans_Center.childCount - 1);
        menuPageItemDic[pageIndex + 1].transform.SetSiblingIndex(trans_Center.childCount - 1);
        if (pageIndex > 0)
        {
            SetCurrentShowData();
            // Every page except the first key is snapped without animation: keys at or below
            // pageIndex flip to the left, the rest to the right.
            for (int i = 0; i < keys.Length; i++)
            {
                if (i != 0)
                {
                    if (keys[i] <= pageIndex)
                    {
                        menuPageItemDic[keys[i]].PageToLeft();
                    }
                    else
                    {
                        menuPageItemDic[keys[i]].PageToRight();
                    }
                }
            }

            // pageIndex at Count - 2 is the last spread, so only the left button stays visible.
            if (pageIndex >= menuPageItemDic.Count - 2)
            {
                btn_Left.gameObject.SetActive(true);
                btn_Right.gameObject.SetActive(false);
            }
            else
            {
                btn_Left.gameObject.SetActive(true);
                btn_Right.gameObject.SetActive(true);
            }
        }
        else
        {
            // At pageIndex 0 the data SetData already applied matches, so only the buttons are
            // set.
            btn_Left.gameObject.SetActive(false);
            btn_Right.gameObject.SetActive(true);
        }

        // Every page checks its own slots for the food's Id; a page without it does nothing.
        for (int i = 0; i < keys.Length; i++)
        {
            menuPageItemDic[keys[i]].OnMenuFoodItemTips(foodData.Id);
        }
    }

    /**提示界面进场**/
    private void EnterTween(Action complete = null)
    {
        UnlockClick = false;
        TweenEffect.TipsViewEffect(trans_BG, () =>
        {
            UnlockClick = true;

            // A GuideId of 0, the SetData default, shows no guide.
            if (CurrentGuideId != 0 && !GameConst.GuideFinsh && GameConst.GuideStart)
            {
                //开始出引导了
                GuideSystem.ShowGuide(CurrentGuideId, null);
            }

            complete?.Invoke();
        });
    }

    private void LevelTween()
    {
        TweenEffect.TipsViewCloseEffect(trans_BG, img_Mask, () =>
        {
            // The panel is closed by its UI key and the main view reshown only after the close
            // effect ends.
            Game.Scene.GetComponent<UIComponent>().Close("View&UIMenu_Panel&Top", true);
            Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");

            if (GameConst.Is_OnLine_Chinese)
            {
                Game.Scene.GetComponent<AndroidAdsComponent>().Show_Ads_Interstitial(false, "menu");
            }
        });
    }

    public override void OnClose()
    {
        base.OnClose();

        // Setting each page's sibling index back to its key undoes the raising done while turning,
        // so the next open starts from the original stacking order.
        for (int i = 0; i < keys.Length; i++)
        {
            menuPageItemDic[keys[i]].transform.SetSiblingIndex(keys[i]);
            menuPageItemDic[keys[i]].OnClose();
        }
    }
}
