/*
 * Runs one noodle-pressing step screen. InitViewInfo finds the back button, the food plate and the
 * press under "Red_Bg", and links the start and end of dragging the plate to the press's tip.
 * SetData copies the step list, closes the loading screen after 1.5 seconds and schedules OnEnter
 * two seconds later. OnEnter moves the first step's plate toward the press and shows the banner.
 * Dropping the food on the press hands the step to the press with a limit of four, OnFinsh closes
 * this panel and advances the step flow, and the back button returns to the main view.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


    public class PressureNoodleViewComponent : UIBaseComponent
    {
        #region 成员变量
        private Transform trans_RedBg;
        private Button btn_Back;
        private Vector3 pos_PlateTarget;
        private DropPlateFoodItem dropPlateFoodItem;
        private NoodlePress noodlePress;
        /// <summary>
        /// Passed unchanged to NoodlePress.OnPushPaste with each dropped step; nothing in this
        /// class changes it.
        /// </summary>
        private int limitCount = 4;
        /// <summary>
        /// This list is owned by the view, so clearing or changing the caller's list later does not
        /// change which steps are used here.
        /// </summary>
        List<StepData> stepDatas = new List<StepData>();

        #endregion

        #region 初始化
        public override void InitViewInfo()
        {
            base.InitViewInfo();
            trans_RedBg = transform.Find("Red_Bg");
            btn_Back = trans_RedBg.Find("Btn_Back").GetComponent<Button>();
            dropPlateFoodItem = trans_RedBg.Find("NoodlePlate").Find("Img_Food").GetComponent<DropPlateFoodItem>();
            // The plate is initialised before the drop events below are assigned to it.
            dropPlateFoodItem.InitItemInfo();
            noodlePress = trans_RedBg.Find("NoodlePress").GetComponent<NoodlePress>();
            pos_PlateTarget = trans_RedBg.Find("Pos_PlateTarget").localPosition;


            btn_Back.onClick.AddListener(OnBntClick);

            dropPlateFoodItem.Event_OnDropStart = () =>
            {
                noodlePress.ShowTip = true;
            };

            dropPlateFoodItem.Event_OnDropEnd = () =>
            {
                noodlePress.ShowTip = false;
            };
        }

        #endregion

        #region BaseStepEvent
        public void SetData(List<StepData>  _stepDatas)
        {
            stepDatas.Clear();
            stepDatas.AddRange(_stepDatas);
            LoadingSystem.CloseLoading(1.5f);
            // Invoke finds the method by its name string, so renaming OnEnter without updating
            // this string stops the call; the 2-second wait outlasts the 1.5-second loading close.
            Invoke("OnEnter", 2);
        }
        private void OnEnter()
        {
            StepMove();
            ChinaBannerControl.Instance.ShowBanner();
        }
        private void StepMove()
        {
            // With an empty step list nothing is shown, and only the first step is ever sent to
            // the plate.
            if (stepDatas.Count > 0)
            {
                dropPlateFoodItem.SetData(stepDatas[0], pos_PlateTarget,"NoodlePress", null, OnPushPasteToNoodlePress,true,true);
                dropPlateFoodItem.OnPlateEnterTween(noodlePress.transform.position);
            }
        }
        private void OnPushPasteToNoodlePress(StepData stepData, Vector3 pos)
        {
            noodlePress.OnPushPaste(stepData, limitCount);
            // Hides the tip after a drop, in the same way the drop-end event does.
            noodlePress.ShowTip = false;
        }
        #endregion


        //返回
        private void OnBntClick()
        {
            try
            {
                SoundSystem.PlaySound(AudioType.BtnClick);
                TweenEffect.BtnClickEffect(btn_Back, true, () =>
                {
                    LoadingSystem.ShowLoading(1);
                    Game.Scene.GetComponent<UIComponent>().Close("Step&UIPressureNoodle_Panel&Mediu");
                    Game.Scene.GetComponent<UIComponent>().Show<MainViewComponnent>("View&UIMain_Panel&Mediu");
                });
            }
            catch (Exception ex)
            {
                Log.LogErr(ex.Message);
            }

        }

        public void OnFinsh()
        {
            // Unlike the back button, this close passes false and does not show a loading screen,
            // because the step-move panel takes over.
            Game.Scene.GetComponent<UIComponent>().Close("Step&UIPressureNoodle_Panel&Mediu", false);
            Game.Scene.GetComponent<UIComponent>().Show<StepMoveComponent>("View&UIStepMove_Panel&Top").GetComponent<StepMoveComponent>().StepMoveNext();
        }
        public override void OnClose()
        {
            ChinaBannerControl.Instance.HidleBanner(true);
            base.OnClose();
            noodlePress.OnClose();
            dropPlateFoodItem.OnClose();
        }

    }
