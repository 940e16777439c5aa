/*
 * Drives one customer through a visit, using the flags enter, wait and level as stages that Update
 * advances each frame. SetData looks up the wanted dish and starts the walk in along a Bezier
 * path, and reaching its end calls OnWait. OnWait plays sitting down and opens the order bubble;
 * only then does it enable the drop area and report back through the wait callback. While the
 * client waits, a 20-second patience bar fills: a matching dish through SellFooByPerson leads to
 * eating and OnPay, and a timeout leads to OnLevel. After the stand-up, Update walks the client
 * out and runs the leave callback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PersonClient : PerSonBase
{
    public FoodData CurrentFoodData
    { get; set; }
    private Button btn_FoodTips;
    private Image img_Progess;
    private Image img_food;

    private Image img_CollisionArea;

    private bool enter;
    private bool wait;
    private bool level;
    private bool isEatingFinsh;
    private bool isMan;
    private bool isEatting;

    /// <summary>
    /// Patience in seconds; the progress bar reads WaitTime / limitTimer.
    /// </summary>
    private float limitTimer = 20;

    private bool persionUnhappy;

    private bool pause;

    /// <summary>
    /// Current uniform scale, kept between 0.5 and 0.9, so the client grows while walking in and
    /// shrinks while walking out.
    /// </summary>
    private float tempSize;

    private float WaitTime;

    private int currentIndex;

    private Color color_Green;
    private Color color_Yellow;

    private Color color_Red;

    private BezierMove bezierMove;
    private Spine.Unity.SkeletonGraphic skeletonGraphic;

    private MainViewComponnent mainViewComponnent;

    private Action<PersonClient> personLevelEvent;
    private Action personWaiteEvent;


    void Awake()
    {
        btn_FoodTips = transform.Find("FoodTips_Button").GetComponent<Button>();
        img_Progess = btn_FoodTips.transform.Find("Progess_Img").GetComponent<Image>();
        img_food = btn_FoodTips.transform.Find("Food_Image").GetComponent<Image>();
        bezierMove = transform.GetComponent<BezierMove>();
        skeletonGraphic = transform.GetComponent<Spine.Unity.SkeletonGraphic>();
        img_CollisionArea = transform.Find("CollisonAre").GetComponent<Image>();
        img_Progess.fillAmount = 0f;
        btn_FoodTips.transform.localScale = Vector3.zero;


        // A Spine event named stop in any animation ends the looping sound.
        skeletonGraphic.AnimationState.Event += (trackEntry, e) =>
        {
            if (e.Data.Name == "stop")
            {
                SoundSystem.StopPlaySound_Loop();
            }
        };

        // Tapping the order bubble opens the menu panel for the wanted dish, passing 2 as its
        // second argument.
        btn_FoodTips.onClick.AddListener(() =>
        {
            Game.Scene.GetComponent<UIComponent>().Show<MenuViewComponent>("View&UIMenu_Panel&Top").
            GetComponent<MenuViewComponent>().SetData(CurrentFoodData, 2);
        });

        ColorUtility.TryParseHtmlString("#21e32f", out color_Green);
        ColorUtility.TryParseHtmlString("#eefc0a", out color_Yellow);
        ColorUtility.TryParseHtmlString("#fe1b1b", out color_Red);
    }

    public void SetData(int foodId, int currentindex, Vector3 midPos, Vector3 endpos, Action waitcomplete = null,
    Action<PersonClient> levelcomplete = null)
    {
        if (mainViewComponnent == null)
        {
            mainViewComponnent = Game.Scene.GetComponent<UIComponent>().Get("View&UIMain_Panel&Mediu").GetComponent<MainViewComponnent>();
        }

        currentIndex = currentindex;

        enter = false;
        level = false;
        wait = false;
        isEatting = false;
        pause = false;
        isEatingFinsh = false;
        persionUnhappy = false;
        // Voice lines depend on the prefab clone name, so only these two skins count as isMan.
        isMan = gameObject.name == "SkeletonGraphic1(Clone)" || gameObject.name == "SkeletonGraphic5(Clone)";
        img_Progess.color = Color.green;
        transform.localScale = Vector3.one * 0.5f;
        tempSize = 0.5f;
        CurrentFoodData = ReadExcelHelper.Instacne.GetFoodDataById(foodId);
        personWaiteEvent = waitcomplete;
        personLevelEvent = levelcomplete;

        // A failed dish lookup logs an error, and the walk never starts because enter stays false.
        if (CurrentFoodData != null)
        {
            // The curve runs from where the spawner placed the client, through midPos, to the seat
            // position endpos.
            bezierMove.Init(transform.position, midPos, endpos, 3, 50);
            img_food.sprite = SpriteAssestComponent.Instan.GetFootSprite(CurrentFoodData.Icon);
            // The drop area stays off until the client is seated, so dishes cannot be delivered
            // while it is walking.
            img_CollisionArea.raycastTarget = false;
            gameObject.SetActive(true);
            enter = true;
            OnStarEnter();
        }
        else
        {
            Log.LogErr(string.Format("角色需要的菜品为null  传过来的菜品Id:   {0} ", foodId));
        }
    }

    /// <summary>
    /// 角色接受该菜
    /// </summary>
    /// <param name="foodDataId"></param>
    public void SellFooByPerson(int foodDataId)
    {
        // Dishes are accepted only during the wait stage; at any other time the call is ignored.
        if (!wait)
            return;

        // A wrong dish logs an error and plays the refusal, and the patience timer keeps running.
        if (foodDataId != CurrentFoodData.Id)
        {
            Log.LogErr(string.Format("我要的不是这个菜品， 我需要的是： 菜品名：  {0},  菜品Id：  {1}", CurrentFoodData.CN_MenuName, CurrentFoodData.Id));
            OnRefuse();
            return;
        }
        isEatting = true;
        OnEatting();
    }

    public new void Update()
    {
        if (pause)
            return;
        
        if (enter)
        {
            // Growth of 0.05 per second takes 8 s to go from 0.5 to 0.9, and the clamp holds it
            // there if the walk lasts longer.
            tempSize += Time.deltaTime * 0.05f;
            tempSize = Mathf.Clamp(tempSize, 0.5f, 0.9f);
            transform.localScale = Vector3.one * tempSize;

            // Called every frame; its completion clears enter, so later frames stop moving the
            // client and OnWait runs from this stage once.
            bezierMove.MoveSpaceWorld(() =>
            {
                enter = false;
                OnWait();
            });
        }

        if (wait)
        {
            WaitTime += Time.deltaTime;
            // E.g. at 12 s the bar is 0.6 full and red, and the unhappy pose was set when 10 s was
            // first passed; yellow covers 5 to 10 s.
            img_Progess.fillAmount = WaitTime / limitTimer;
            if (WaitTime >= limitTimer)
            {
                // Wait is cleared before the bubble closes, so this branch runs once; OnLevel
                // follows when the close tween finishes.
                WaitTime = 0f;
                wait = false;

                OnFootTipsCloseTween(() =>
                {
                    OnLevel();
                });
            }
            else if (WaitTime >= 10f)
            {
                if (persionUnhappy == false)
                {
                    if (isMan)
                        SoundSystem.PlaySound(26);

                    persionUnhappy = true;
                    skeletonGraphic.Skeleton.SetToSetupPose();
                    skeletonGraphic.AnimationState.SetAnimation(0, "stand_bukaixin", true);
                }
                img_Progess.color = color_Red;
            }
            else if (WaitTime >= 5f)
            {
                img_Progess.color = color_Yellow;
            }
            else
            {
                img_Progess.color = color_Green;
            }
        }

        if (level)
        {
            // Shrinks at 0.032 per second, so going from 0.9 to the 0.5 floor takes 12.5 s.
            tempSize -= Time.deltaTime * 0.032f;
            tempSize = Mathf.Clamp(tempSize, 0.5f, 0.9f);
            transform.localScale = Vector3.one * tempSize;
            bezierMove.BackSpaceWorld(() =>
            {
                // The leave callback fires before the object is deactivated, so the owner can
                // return the client to the pool.
                personLevelEvent?.Invoke(this);
                gameObject.SetActive(false);
                level = false;
            });
        }
    }

    public override void OnStarEnter()
    {
        base.OnStarEnter();
        skeletonGraphic.Skeleton.SetToSetupPose();
        skeletonGraphic.AnimationState.SetAnimation(0, "walk", true);
        skeletonGraphic.Skeleton.ScaleX = 1;
    }

    public override void OnWait()
    {
        base.OnWait();
        wait = true;

        if (isMan)
        {
            SoundSystem.PlaySound(25);
        }
        else
        {
            SoundSystem.PlaySound(27);
        }

        skeletonGraphic.Skeleton.SetToSetupPose();
        skeletonGraphic.AnimationState.SetAnimation(0, "shangyizi", false).Complete += (a) =>
         {
             OnFootTipsOpenTween(() =>
             {
                 // The guide and the wait callback run only after the sit-down animation and the
                 // bubble tween, and dishes can be dropped only from this point.
                 GameConst.GuideStart = true;
                 GuideSystem.ShowGuide(1, btn_FoodTips);

                 personWaiteEvent?.Invoke();
                 // 打开交互碰撞
                 img_CollisionArea.raycastTarget = true;
                 skeletonGraphic.Skeleton.SetToSetupPose();
                 skeletonGraphic.AnimationState.SetAnimation(0, "stand_zuozi", true);
             });
         };
    }

    public override void OnLevel()
    {
        base.OnLevel();
        wait = false;
        WaitTime = 0f;
        img_Progess.fillAmount = 0f;

        // isEatingFinsh is true only after OnPay, so a timed-out client shows no guide step 3 and
        // leaves with the unhappy animations.
        if (isEatingFinsh)
        {
            GuideSystem.ShowGuide(3, null);
        }

        // 关闭交互碰撞
        img_CollisionArea.raycastTarget = false;

        skeletonGraphic.Skeleton.SetToSetupPose();
        if (isEatingFinsh)
        {
            skeletonGraphic.AnimationState.SetAnimation(0, "kaixin_xiayizi", false).Complete += (a) =>
            {
                // Level is set only when the stand-up animation completes, so the walk out starts
                // after it; ScaleX -1 mirrors the skeleton to face back.
                level = true;
                skeletonGraphic.AnimationState.SetAnimation(0, "walk", true);
                skeletonGraphic.Skeleton.ScaleX = -1;
            };
        }
        else
        {
            skeletonGraphic.AnimationState.SetAnimation(0, "bukaixin_xiayizi", false).Complete += (a) =>
            {
                level = true;
                skeletonGraphic.AnimationState.SetAnimation(0, "walk_bukaixin", true);
                skeletonGraphic.Skeleton.ScaleX = -1;
            };
        }
    }

    public void OnEatting()
    {
        // Clearing wait freezes the patience timer, and closing the drop area stops a second dish
        // from arriving during the meal.
        wait = false;
        persionUnhappy = false;
        SoundSystem.PlaySound_Loop(19, 1f);

        OnFootTipsCloseTween();
        skeletonGraphic.Skeleton.SetToSetupPose();
        img_CollisionArea.raycastTarget = false;
        skeletonGraphic.AnimationState.SetAnimation(0, "eat", false).Complete += (a) =>
         {
             SoundSystem.StopPlaySound_Loop();
             OnPay();
         };
    }

    public void OnPay()
    {
        // Hands the dish price and seat index to the main view before the happy exit.
        mainViewComponnent.OnEattingPutDownPlateTween(CurrentFoodData.SellPrice, currentIndex);
        isEatingFinsh = true;
        isEatting = false;
        OnLevel();
    }

    public void OnRefuse()
    {
        skeletonGraphic.AnimationState.SetAnimation(0, "jujue", false).Complete += (a) =>
         {
             // After refusing, the client returns to the idle pose that matches its mood.
             if (persionUnhappy)
             {
                 skeletonGraphic.Skeleton.SetToSetupPose();
                 skeletonGraphic.AnimationState.SetAnimation(0, "stand_bukaixin", true);
             }
             else
             {
                 skeletonGraphic.Skeleton.SetToSetupPose();
                 skeletonGraphic.AnimationState.SetAnimation(0, "stand_zuozi", true);
             }
         };
    }


    public override void OnPause(bool isPauseAniamtion = true)
    {
        // isPauseAniamtion only decides whether the skeleton freezes here; the base call always
        // gets true, and Update advances no stage while pause is set.
        base.OnPause(true);

        if (isEatting)
        {
            SoundSystem.PausePlaySound_Loop(19);
        }


        pause = true;

        if (isPauseAniamtion)
        {
            skeletonGraphic.timeScale = 0;
        }
    }

    public override void OnContiniu()
    {
        base.OnContiniu();

        if (isEatting)
        {
            SoundSystem.ContinuePlaySound_Loop(19);
        }

        pause = false;
        // Resumes the skeleton whether or not it was frozen.
        skeletonGraphic.timeScale = 1;

    }


    private void OnFootTipsOpenTween(Action complete = null)
    {
        btn_FoodTips.transform.DOScale(Vector3.one, 0.15f).OnComplete(() =>
        {
            complete?.Invoke();
        });
    }

    public void OnFootTipsCloseTween(Action complete = null)
    {
        btn_FoodTips.transform.DOScale(Vector3.zero, 0.15f).OnComplete(() =>
        {
            complete?.Invoke();
        });
    }

    public override void OnReturPool()
    {
        base.OnReturPool();
        // Clears the dish, the stage flags, mood and timer, and shrinks the bubble, so a reused
        // client carries no wait progress into its next SetData.
        CurrentFoodData = null;
        enter = false;
        level = false;
        wait = false;

        isEatingFinsh = false;
        persionUnhappy = false;

        WaitTime = 0;

        img_Progess.fillAmount = 0f;
        btn_FoodTips.transform.localScale = Vector3.zero;
    }
}
