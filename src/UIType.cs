using System.Collections.Generic;

/// <summary>
/// ui类型id
/// </summary>
public class UIType
{
    /// <summary>
    /// 切菜关卡
    /// </summary>
    public const string ChopVegetablesView = "Step&ChopVegetables_Panel&Mediu";
    /// <summary>
    /// 手动搅拌煎饼关卡
    /// </summary>
    public const string ManualStirringView = "Step&UIManualStirring_Panel&Mediu";
    /// <summary>
    /// 炒饭关卡
    /// </summary>
    public const string StirFryView = "Step&UIStirFry_Panel&Mediu";
    /// <summary>
    /// 烤肉关卡
    /// </summary>
    public const string KebabView = "Step&UIkebab_Panel&Mediu";
    /// <summary>
    /// 串串烤肉关卡
    /// </summary>
    public const string BarbecueView = "Step&UIBarbecue_Panel&Mediu";
    /// <summary>
    /// 方便面关卡
    /// </summary>
    public const string BackView = "Step&UIBack_Panel&Mediu";
    /// <summary>
    /// 搅拌机搅拌关卡
    /// </summary>
    public const string BlenderStirringView = "Step&UIBlenderStirring_Panel&Mediu";
    /// <summary>
    /// 荷包蛋摊饼关卡
    /// </summary>
    public const string FriedView = "Step&UIFried_Panel&Mediu";
    /// <summary>
    /// 做饭关卡
    /// </summary>
    public const string CookView = "Step&UICook_Panel&Mediu";
    /// <summary>
    /// 压线面关卡
    /// </summary>
    public const string PressureNoodleView = "Step&UIPressureNoodle_Panel&Mediu";
    /// <summary>
    /// 克尼斯面包布丁关卡
    /// </summary>
    public const string FrozenView = "Step&UIFrozen_Panel&Mediu";
    /// <summary>
    /// 灌香肠关卡
    /// </summary>
    public const string PacketStuffingView = "Step&UIPacketStuffing_Panel&Mediu";
    /// <summary>
    /// 加载界面
    /// </summary>
    public const string LoadingView = "View&UILoading_Panel&TopMost";
    /// <summary>
    /// 首页界面
    /// </summary>
    public const string HomeView = "View&UIHome_Panel&Home";
    /// <summary>
    /// 关卡界面 
    /// </summary>
    public const string MainView = "View&UIMain_Panel&Mediu";
    /// <summary>
    /// Menu菜单界面
    /// </summary>
    public const string MenuView = "View&UIMenu_Panel&Top";
    /// <summary>
    /// 步骤移动提示界面
    /// </summary>
    public const string StepMoveView = "View&UIStepMove_Panel&Top";
    /// <summary>
    /// 做菜商城界面
    /// </summary>
    public const string ShoppingView = "View&UIShopping_Panel&Top";

    /// <summary>
    /// 评价界面
    /// </summary>
    public const string Tips_AppraiseView = "Tips&UITips_Appraise_Panel&Top";

    /// <summary>
    /// 领取金币
    /// </summary>
    public const string Tips_ReceiveGoldView = "Tips&UITips_ReceiveGold_Panel&Top";
    /// <summary>
    /// 分享界面
    /// </summary>
    public const string Tips_ShareView = "Tips&UITips_Share_Panel&Top";
    /// <summary>
    /// 提示框界面
    /// </summary>
    public const string Tips_Popup_View = "Tips&UITips_Popup_Panel&PopUp";
    /// <summary>
    /// 储蓄罐界面
    /// </summary>
    public const string Tips_SavingPotView = "Tips&UITips_SavingPot_Panel&Top";
    /// <summary>
    /// 储蓄罐
    /// </summary>
    public const string UITips_SavingPotExplainView = "Tips&UITips_SavingPotExplain_Panel&Top";
    /// <summary>
    /// VIP界面
    /// </summary>
    public const string Tips_SubScriptionView = "Tips&UITips_Subscription_Panel&Top";
    /// <summary>
    /// 食物包界面
    /// </summary>
    public const string UITipsFoodPackageView = "Tips&UITipsFoodPackage_Panel&Top";
    /// <summary>
    /// 新手礼包
    /// </summary>
    public const string UITipsNovicePackageView = "Tips&UITipsNovicePackage_Panel&Top";
    /// <summary>
    /// 大转盘界面
    /// </summary>
    public const string UITips_TurntableView = "Tips&UITips_Turntable_Panel&Top";
    /// <summary>
    /// 免费食物
    /// </summary>
    public const string UITips_FreeFoodView = "Tips&UITips_FreeFood_Panel&Top";
    /// <summary>
    /// 设置
    /// </summary>
    public const string UITips_SettingView = "Tips&UITips_Setting_Panel&Top";
    /// <summary>
    /// 兑换积分
    /// </summary>
    public const string UITips_ExchangeView = "Tips&UITips_Exchange_Panel&Top";
    /// <summary>
    /// 关于我
    /// </summary>
    public const string  UITips_AboutUsView = "Tips&UITips_AboutUs_Panel&Top";
    /// <summary>
    /// 版本说明
    /// </summary>
    public const string UITips_Copyright_Panel = "Tips&UITips_Copyright_Panel&Top";

    /// <summary>
    /// 新手引导
    /// </summary>
    public const string Guide = "View&UIGuide_Panel&Guide";

    /// <summary>
    /// 用于清楚ui
    /// </summary>
    public static string[] AllView = {
        LoadingView , MainView  ,MenuView , StepMoveView ,HomeView,ShoppingView,
        ChopVegetablesView,ManualStirringView,StirFryView,KebabView,BarbecueView,BackView,BlenderStirringView
        ,FriedView,CookView,PressureNoodleView,FrozenView,PacketStuffingView,Tips_AppraiseView,
        Tips_ReceiveGoldView,Tips_ShareView,Tips_Popup_View,Tips_SavingPotView,
        UITips_SavingPotExplainView,Tips_SubScriptionView, UITipsFoodPackageView, UITipsNovicePackageView 
        ,UITips_TurntableView ,UITips_FreeFoodView,UITips_SettingView,UITips_ExchangeView , UITips_AboutUsView,
        UITips_Copyright_Panel,Guide,
    };

    /// <summary>
    /// 步骤ui列表
    /// </summary>
    public static List<string> StepViewList = new List<string>() { 
        ChopVegetablesView , ManualStirringView , StirFryView , KebabView ,BarbecueView,BackView,BlenderStirringView,FriedView,CookView 
        ,PressureNoodleView,FrozenView,PacketStuffingView
    };
}
