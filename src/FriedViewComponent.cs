/*
 * Runs the frying step screen. The player turns on the fire with the switch, and a progress slider
 * then climbs 5 points per unpaused second. At set values the slider brings in a plate of five
 * food items, shows an oil tip, and finally asks for the switch again. Food dragged from the plate
 * goes to FriedTuckNet, which flies it into the basket; after all five land, the plate leaves and
 * progress resumes if the fire is still on. Between them, the pause, fire and finish flags gate
 * Update and the switch button. Finishing plays the basket's end animation and a star effect, then
 * closes this panel and moves to the next step; OnClose resets everything for reuse.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 10：油炸
/// </summary>
public class FriedViewComponent:UIBaseComponent
{
    private Transform trans_Green;
    private RectTransform rect_TuckNet;
    private Transform trans_PlateTarget;

    private Button btn_Plate;
    private Button btn_Back;

    private Button btn_Switch;
    private Image img_SwitchIcon;

    private Image img_Tips;
    private Slider slider_Progess;

    private Vector3 vec_PlateTargetPos;
    private Vector3 vec_PlateInitPos;

    private Vector3 vec_TuckNetTargetPos;


    private Vector3 vec_TipsInitPos;
    private Vector3 vec_TipsTargetPos;

    /// <summary>
    /// Z rotation the switch icon turns to when the fire is opened; closing rotates it back to
    /// zero.
    /// </summary>
    private Vector3 eu_SwitchOpen = new Vector3(0f, 0f, 86.4f);
    private DropPlateFoodItem[] dropPlateFoodItems = new DropPlateFoodItem[5];

    //是否暂停
    private bool pause;

    //生成状态
    private bool finsh;

    //是否开火
    private bool isOpenFire;
    /// <summary>
    /// Unpaused time since the last progress step; reset to zero at each full second, which drops
    /// any remainder.
    /// </summary>
    private float timer;
    /// <summary>
    /// Reaching the number of plate items ends the plate phase; OnClose resets it.
    /// </summary>
    private int pushFoodItemCount; //放菜了的数量
    /// <summary>
    /// Slider value at which the plate arrives, taken from the first step's data, with 0 replaced
    /// by 20.
    /// </summary>
    private int plateShow_Opportunity { get; set; }

    /// <summary>
    /// Slider value at which the oil tip appears; basket shaking is also allowed only above it.
    /// </summary>
    private const int TipsShowOpportunity = 40;

    private Tween tween_SwitchTips;
    private Tween tween_Tips;

    //油锅
    private FriedTuckNet friedTuckNet;


    //手指
    private FingerComponent fingerComponent;
    /// <summary>
    /// Both finger properties share one pooled finger object created on first use; setting either
    /// to false hides whichever hint it shows.
    /// </summary>
    public bool ShowFingerClickTips
    {
        set
        {
            if (value)
            {
                if (fingerComponent == null)
                {
                    fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
                }
                fingerComponent?.ShowClickTips(transform, btn_Switch.transform.position, 3);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }

    //手指点击方向提示
    public bool ShowFingerDropTips
    {
        set
        {
            if (value)
            {
                if (fingerComponent == null)
                {
                    fingerComponent = GameObjectPool.GetNewGameObject("UI/Animation_Item/Guide_Finger").GetComponent<FingerComponent>();
                }
                // The drag hint runs from the plate target to the basket.
                fingerComponent?.ShowDropTips(transform, trans_PlateTarget.position, friedTuckNet.transform.position, 3);
            }
            else
            {
                fingerComponent?.HidleTips();
            }
        }
    }



    //----------------------------------------------------------------


    public override void InitViewInfo()
    {
        base.InitViewInfo();
        trans_Green = transform.Find("GreenBg");
        btn_Plate = trans_Green.Find("Btn_Plate").GetComponent<Button>();
        btn_Back = trans_Green.Find("Btn_Back").GetComponent<Button>();
        btn_Switch = trans_Green.Find("Btn_Switch").GetComponent<Button>();

        trans_PlateTarget = trans_Green.Find("PlateTargetPos");
        img_SwitchIcon = btn_Switch.transform.Find("Icon").GetComponent<Image>();
        img_Tips = transform.Find("Tips_Img").GetComponent<Image>();

        slider_Progess = transform.Find("Slider").GetComponent<Slider>();

        vec_PlateTargetPos = trans_PlateTarget.localPosition;
        vec_PlateInitPos = btn_Plate.transform.localPosition;

        vec_TuckNetTargetPos = trans_Green.Find("TuckNetTargetPos").localPosition;
        vec_TipsInitPos = img_Tips.transform.localPosition;
        vec_TipsTargetPos = transform.Find("Tips_ImgTargetPos").localPosition;
        friedTuckNet = trans_Green.Find("TuckNet").GetComponent<FriedTuckNet>();
        rect_TuckNet = trans_Green.Find("TuckNet").GetComponent<RectTransform>();
        // Each plate item reports back through these two events to show or hide the drag hint.
        for (int i = 0; i < dropPlateFoodItems.Length; i++)
        {
            dropPlateFoodItems[i] = btn_Plate.transform.Find(string.Format("plateItem{0}", i + 1)).GetComponent<DropPlateFoodItem>();
            dropPlateFoodItems[i].Event_OnShowDropFingerTips = () =>
            {
                ShowFingerDropTips = true;
            };
            dropPlateFoodItems[i].Event_OnHidleDropFingerTips = () =>
            {
                ShowFingerDropTips = false;
            };
            dropPlateFoodItems[i].InitItemInfo();
        }

        btn_Back.onClick.AddListener(() =>
        {
            OnBtnClick("btn_Back");
        });

        btn_Switch.onClick.AddListener(() =>
        {
            OnBtnClick("btn_Switch");
        });
    }

    public void SetData(List<StepData> stepDatas, StepEndData stepEndData)
    {
        img_Tips.gameObject.SetActive(false);
        if (stepDatas.Count > 0)
        {
            // Only the first step's data is used; with an empty list the items are not set up and
            // the previous value stays.
            plateShow_Opportunity = stepDatas[0].Opportunity; //开始出现盘子的时间点
            if (plateShow_Opportunity == 0)
            {
                plateShow_Opportunity = 20;
            }

            for (int i = 0; i < dropPlateFoodItems.Length; i++)
            {
                dropPlateFoodItems[i].gameObject.SetActive(true);
                // OnPushFoodItemToTuckNet is handed to each item as its callback for a drop onto
                // the basket.
                dropPlateFoodItems[i].SetData(stepDatas[0], vec_PlateTargetPos, "TuckNet", null, OnPushFoodItemToTuckNet, false, true);
            }
        }

        friedTuckNet.SetData(vec_TuckNetTargetPos, stepEndData);

        // OnEnter runs 2 seconds later, after the 1.5-second loading close; OnClose cancels it if
        // the panel closes first.
        LoadingSystem.CloseLoading(1.5f, LoadingType.LoadingType1);
        Invoke("OnEnter", 2);
    }

    //步骤处理 进入练
    private void OnEnter()
    {
        // Progress stays paused until the switch is turned on, which the blinking hint prompts.
        pause = true;
        OnSwitchBtnTipsTween();
        ChinaBannerControl.Instance.ShowBanner();
    }

    //菜应该放多少个
    public void OnPushFoodItemToTuckNet(StepData stepData, Vector3 pos)
    {
        //手指
        ShowFingerDropTips = false;

        Sprite sprite = SpriteAssestComponent.Instan.GetChopFoodItemSprite(stepData.StepFoodId);
        // The count rises only when a flight lands, so with five items the plate leaves after the
        // fifth landing.
        friedTuckNet.PushFoodItemToTuckNet(pos, sprite, () =>
        {
            pushFoodItemCount++;
            if (pushFoodItemCount >= dropPlateFoodItems.Length)
            {
                Log.LogErr("炸盘子需要离开............");

                //手指
                ShowFingerDropTips = false;

                //盘子离开
                OnPlateLevel();
                friedTuckNet.OnTuckNetPutDownTween(() =>
                {  //离开后在执行解除暂停（关着火则仍暂停）
                    pause = !isOpenFire;
                });
            }
            else
            {
                //手指
                ShowFingerDropTips = true;
            }
        });
    }


    //---------------------------------------------功能实现-------------------------------------

    private void OnBtnClick(string senders)
    {
        switch (senders)
        {
            case "btn_Back":
                {
                    SoundSystem.PlaySound(AudioType.BtnClick);
                    TweenEffect.BtnClickEffect(btn_Back, true, () =>
                    {
                        LoadingSystem.ShowLoading(LoadingType.LoadingType1, true);
                        Game.Scene.GetComponent<UIComponent>().Close("Step&UIFried_Panel&Mediu", true);
                        Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
                    
                    });

                    break;
                }

            case "btn_Switch":
                {
                    SoundSystem.PlaySound(10);
                    // Once progress is complete, the switch only turns the fire off and then runs
                    // the finish.
                    if (finsh)
                    {
                        OnSwitchBtnCloseTween(() =>
                        {
                            OnSwitchBtnTipsClose();
                            OnFinsh();
                        });
                    }
                    else
                    {
                        // Opening unpauses only after the 0.5-second rotation ends, while closing
                        // pauses at once, so no progress ticks during a closing rotation.
                        isOpenFire = !isOpenFire;
                        if (isOpenFire)
                        {   
                            OnSwitchBtnOpenTween(() =>
                            {
                                OnSwitchBtnTipsClose();
                                friedTuckNet.ShowEffect("Effect/effect_youpao", 3);
                                friedTuckNet.ShowEffect("Effect/effect_youyan", 3);
                                pause = false;
                            });
                        }
                        else
                        {
                            pause = true;
                            OnSwitchBtnCloseTween(() =>
                            {
                                friedTuckNet.HidleEffect("Effect/effect_youpao");
                                friedTuckNet.HidleEffect("Effect/effect_youyan");
                                OnSwitchBtnTipsTween();
                            });
                        }
                    }

                    break;
                }
        }
    }

    private void Update()
    {
        if (!InShow)
            return;

        // Progress and shaking stop while paused or finished.
        if (pause)
            return;

        if (finsh)
            return;
        //第一步 判断是否点击了锅 并且是从下往上滑动
        if (Input.GetMouseButton(0) && slider_Progess.value > TipsShowOpportunity && slider_Progess.value > plateShow_Opportunity &&
            RectTransformUtility.RectangleContainsScreenPoint(rect_TuckNet, Input.mousePosition, Camera.main) && GesturesTool.instan.ButtomToTop()!=0)
        {
            // Shaking counts only above both the tip value and the plate value, for example above
            // 40 with the default plate value of 20; it also dismisses the oil tip.
            friedTuckNet.OnTuckNetTween();
            OnCloseTipsTween();
        }

        // Progress rises 5 per second of unpaused time: with the default 20 the plate arrives
        // after 4 seconds, the tip at 40 after 8, and completion at 100 after 20.
        timer += Time.deltaTime;
        if (timer >= 1)
        {
            timer = 0;
            slider_Progess.value += 5;

            // These are exact equality tests, so a threshold the 5-point steps never land on is
            // never matched; at the plate value, progress pauses until all items reach the basket.
            if (slider_Progess.value == plateShow_Opportunity)
            {
                pause = true;
                OnPlateEnter();
                // The basket lifts so dropped food can land in it.
                friedTuckNet.OnTuckNetPickUpTween();
            }

            if (slider_Progess.value == TipsShowOpportunity)
            {
                OnTipsTween();
            }

            // At 100 the step is finished, and the blinking switch hint asks the player to turn
            // off the fire.
            if (slider_Progess.value >= 100)
            {
                OnCloseTipsTween();
                finsh = true;
                OnSwitchBtnTipsTween();
                Log.LogErr("炸完成.............");
            }
        }
    }

    //备菜盘子进入
    private void OnPlateEnter()
    {
        btn_Plate.gameObject.SetActive(true);
        btn_Plate.transform.DOLocalMove(vec_PlateTargetPos, 0.5f).OnComplete(() =>
        {
            //手指提示
            ShowFingerDropTips = true;

            foreach (DropPlateFoodItem item in dropPlateFoodItems)
            {
                // Items accept drops only after the plate has arrived.
                item.canDrop = true;
            }
        });
    }

    //备菜盘子离开
    private void OnPlateLevel(Action complete = null)
    {
        btn_Plate.transform.DOLocalMove(vec_PlateInitPos, 0.5f).OnComplete(() =>
        {
            btn_Plate.gameObject.SetActive(false);
            complete?.Invoke();
        });
    }

    //打开关火按钮提示动画
    private void OnSwitchBtnTipsTween()
    {
        //手指点击提示
        ShowFingerClickTips = true;

        tween_SwitchTips = null;
        Color color = Color.white;

        // Tweens a local color from white to red over 0.8 seconds, looping forever; OnUpdate
        // copies it to the icon and restarts from white whenever it reaches exactly red.
        tween_SwitchTips = DOTween.To(() =>
        {
            return color;
        },
            x =>
            {
                color = x;
            }, Color.red, 0.8f).SetLoops(-1).OnUpdate(() =>
            {
                img_SwitchIcon.color = color;


                if (img_SwitchIcon.color == Color.red)
                {
                    color = Color.white;
                }

            });
    }

    //关闭关火按钮提示动画
    private void OnSwitchBtnTipsClose()
    {
        //手指点击提示
        ShowFingerClickTips = false;

        // Killing a playing tween and then forcing white leaves the icon unblinking, whatever
        // frame the blink stopped on.
        if (tween_SwitchTips != null && tween_SwitchTips.IsPlaying())
        {
            tween_SwitchTips.Kill();
        }
        img_SwitchIcon.color = Color.white;
    }


    //油锅提示
    private void OnTipsTween()
    {
        Vector3 pos = vec_TipsInitPos;
        img_Tips.gameObject.SetActive(true);
        // Same pattern as the switch blink: a looping one-second position tween from the start to
        // the target, jumping back when the target is reached.
        tween_Tips = DOTween.To(() =>
        {
            return pos;
        },
            x =>
            {
                pos = x;
            }, vec_TipsTargetPos, 1f).SetLoops(-1).OnUpdate(() =>
            {
                img_Tips.transform.localPosition = pos;

                if (pos == vec_TipsTargetPos)
                {
                    pos = vec_TipsInitPos;
                }

            });
    }

   
    //关闭油锅提示动画
    private void OnCloseTipsTween()
    {
        if (tween_Tips != null && tween_Tips.IsPlaying())
        {
            tween_Tips.Kill();
        }

        img_Tips.gameObject.SetActive(false);
    }

    //燃气打开
    private void OnSwitchBtnOpenTween(Action complete = null)
    {
        img_SwitchIcon.transform.DOLocalRotate(eu_SwitchOpen, 0.5f).OnComplete(() =>
        {
            // The fire sound loops from the end of the switch turn until OnSwitchBtnCloseTween or
            // OnClose stops it.
            SoundSystem.PlaySound_Loop(12, 1f);
            complete?.Invoke();
        });
    }

    //燃气关闭
    private void OnSwitchBtnCloseTween(Action complete = null)
    {
        img_SwitchIcon.transform.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
        {
            SoundSystem.StopPlaySound_Loop();
            complete?.Invoke();
        });
    }

    //执行步骤结束表现
    private void OnFinsh()
    {
        friedTuckNet.HidleEffect("Effect/effect_youyan");
        friedTuckNet.HidleEffect("Effect/effect_youpao");

        // Order is effects hidden, then the basket end animation, then the star effect, and only
        // after that does this panel close and the step-move panel advance.
        friedTuckNet.OnFinsh(() =>
        {
            friedTuckNet.ShowEffect("Effect/effect_star", 1, () =>
            {
                Game.Scene.GetComponent<UIComponent>().Close("Step&UIFried_Panel&Mediu", false);
                Game.Scene.GetComponent<UIComponent>().Show<StepMoveComponent>("View&UIStepMove_Panel&Top").GetComponent<StepMoveComponent>().StepMoveNext();
            });
        });
    }

    //关闭窗口
    public override void OnClose()
    {
        SoundSystem.StopPlaySound_Loop();
        ChinaBannerControl.Instance.HidleBanner(true);
        // Cancels a pending OnEnter so the panel is not paused and hinted after it has closed.
        CancelInvoke();

        base.OnClose();
        friedTuckNet.OnClose();

        //手指
        fingerComponent?.OnClose();
        // Cleared so the next hint fetches a fresh finger object from the pool.
        fingerComponent = null;

        OnSwitchBtnTipsClose();
        // Back to paused, unlit and empty progress, so SetData and OnEnter can start a new round.
        pause = true;
        finsh = false;
        isOpenFire = false;
        timer = 0;
        slider_Progess.value = 0;
        pushFoodItemCount = 0;
        img_Tips.gameObject.SetActive(false);
        img_Tips.transform.localPosition = vec_TipsInitPos;
        img_SwitchIcon.transform.localEulerAngles = Vector3.zero;
        btn_Plate.gameObject.SetActive(false);
        btn_Plate.transform.localPosition = vec_PlateInitPos;

    }

}
