/*
 * Shows the shared popup in one call: ShowTips asks the scene's UIComponent to show the popup
 * panel under its key, then passes every argument on to Tips_PopupComponent.SetData.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public static class TipsSystem
{
    /// <summary>
    /// 显示提示信息
    /// </summary>
    /// <param name="context">显示的内容，必填</param>
    /// <param name="tipstype">显示的类型，必填</param>
    /// <param name="titletext">显示标题，非必填</param>
    public static void ShowTips(string context, int tipstype = TipsPopUpType.OneConfrimButton, bool showAds = false, string titletext = "", System.Action confrimcomplete = null, System.Action cancelcomplete = null, System.Action closecomplete = null)
    {
        // An empty title is passed on as string.Empty, and SetData then uses the localized default
        // title in its place.
        Game.Scene.GetComponent<UIComponent>().Show<Tips_PopupComponent>("Tips&UITips_Popup_Panel&PopUp").GetComponent<Tips_PopupComponent>()
            .SetData(context, tipstype, showAds, titletext == "" ? string.Empty : titletext, confrimcomplete, cancelcomplete, closecomplete);
    }
}
