/*
 * Explains the saving pot. OnFresh plays the open sound and tween, and after its click effect the
 * continue button opens the saving pot panel and closes this one.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;

public class Tips_SavingPotExplainComponent : UIBaseComponent {
    Button btn_Continue;
    public override void InitViewInfo()
    {
        base.InitViewInfo();

        btn_Continue = this.transform.Find("Btn_Continue").GetComponent<Button>();

        btn_Continue.onClick.AddListener(()=> 
        {
            SoundSystem.PlaySound(Enum_Sound.Button);
            TweenEffect.BtnClickEffect(btn_Continue, false, () =>
            {
                Game.Scene.GetComponent<UIComponent>().Show<Tips_SavingPotView>("Tips&UITips_SavingPot_Panel&Top");
                Game.Scene.GetComponent<UIComponent>().Close("Tips&UITips_SavingPotExplain_Panel&Top",true);
            });
        });
    }
    public override void OnFresh()
    {
        base.OnFresh();
        SoundSystem.PlaySound(Enum_Sound.Submit);
        // This panel tweens its whole transform, while the other popups tween only their Bg child,
        // and no callback runs afterward.
        TweenEffect.TipsViewEffect(this.transform, null);
    }

}
