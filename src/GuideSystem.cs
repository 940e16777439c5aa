/*
 * Static gate for guide steps. A step shows only if guides are enabled, the guide has started, it
 * is not finished, and the id is exactly one past the saved step. It then pauses the main view,
 * shows the guide panel on the given or configured button, and saves the new step id. HidleGuide
 * clears the showing flag and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideSystem 
{

    static MainViewComponnent mainViewComponnent;

    public static void ShowGuide(int guideId , Button btn_Follow = null)
    {
        Log.LogErr(string.Format("当前引导步骤Id：  {0}", guideId));
        if (!Game.ShowGuide)
        {
            return;
        }

        //首先判断是否完成了引导
        if (GameConst.GuideFinsh || !GameConst.GuideStart)
        {
            return;
        }
      
        // For example, with the current step at 3 only id 4 passes; repeated or skipped ids are
        // ignored.
        if (guideId != (GameConst.CurrentGuideStepId + 1))
        {
            return;
        }

        GameConst.GuideIsShow = true;


        mainViewComponnent = Game.Scene.GetComponent<UIComponent>().Get("View&UIMain_Panel&Mediu").GetComponent<MainViewComponnent>();
        mainViewComponnent.InShow = false;
        mainViewComponnent.PersonClientControl.OnPause(false);


        // With no button passed in, the target comes from guide table data for this id.
        if (btn_Follow == null)
        {
            GuideData guideData = ReadExcelHelper.Instacne.GetGuideDataByGuideId(guideId);
            Game.Scene.GetComponent<UIComponent>().Show<GuideComponent>("View&UIGuide_Panel&Guide").GetComponent<GuideComponent>().GuideStepMove(guideData);
        }
        else
        {
            Game.Scene.GetComponent<UIComponent>().Show<GuideComponent>("View&UIGuide_Panel&Guide").GetComponent<GuideComponent>().GuideStepMove(btn_Follow);
        }

        // The step is recorded and saved even if no button was found for it.
        GameConst.CurrentGuideStepId = guideId;
        SaveGameDataHelper.SaveGameGuideId(GameConst.CurrentGuideStepId);
    }

    public static void HidleGuide()
    {
        GameConst.GuideIsShow = false;
        Game.Scene.GetComponent<UIComponent>().Close("View&UIGuide_Panel&Guide" , true);
    }
}
