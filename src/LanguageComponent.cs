/*
 * Picks the game language and fills UI text from ReadExcelHelper tables. Awake saves the Chinese
 * or non-Chinese choice before setting Instan. SetViewLanguage and GetMultilingual then pick the
 * CN or EN column by GameConst.CurrentLanguageType.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageComponent : MonoBehaviour
{
    public static LanguageComponent Instan;
    string viewNameStr;
    public void Awake()
    {
        GetCurrentLanguageType();
        Instan = this;
    }

    /// <summary>
    /// 获取当前操作系统的语言类型
    /// </summary>
    public void GetCurrentLanguageType()
    {
        string type = Application.systemLanguage.ToString();
        // Is_OnLine_Chinese forces Chinese regardless of the device. Otherwise, only the three
        // Chinese system language names count as Chinese.
        if (GameConst.Is_OnLine_Chinese)
        {
            SaveGameDataHelper.SaveGameLaguageType(true);
        }
        else
        { 
            if (type.CompareTo("ChineseSimplified") == 0 || type.CompareTo("ChineseTraditional") == 0 || type.CompareTo("Chinese") == 0)
            {
                SaveGameDataHelper.SaveGameLaguageType(true);
            }
            else
            {
                SaveGameDataHelper.SaveGameLaguageType(false);
            }
        }
      
    }
    public void SetViewLanguage(string viewName, LanguageTextCache languageTextCache)
    {
        //中文
        if (GameConst.CurrentLanguageType == (int)LanguageType.Chinese)
        {
            for (int i = 0; i < languageTextCache.Texts.Count; i++)
            {
                // The key joins the view and object names: view "Shop" and text "Title" give
                // "Shop&Title". A missing entry sets the text to null instead of throwing.
                viewNameStr = viewName + "&" + languageTextCache.Texts[i].name;
                languageTextCache.Texts[i].text = ReadExcelHelper.Instacne.GetLanguageDataByName(viewNameStr)?.CN;
            }
        }
        else if (GameConst.CurrentLanguageType == (int)LanguageType.English)//英文
        {
            for (int i = 0; i < languageTextCache.Texts.Count; i++)
            {
                viewNameStr = viewName + "&" + languageTextCache.Texts[i].name;
                languageTextCache.Texts[i].text = ReadExcelHelper.Instacne.GetLanguageDataByName(viewNameStr)?.EN;
            }
        }
    }

    static string multilingualDataStr;
    public static string GetMultilingual(int errcode)
    {
        var data = ReadExcelHelper.Instacne.GetMultilingualDataById(errcode);
        // Reset on every call, so an unknown code or an unhandled language returns an empty
        // string.
        multilingualDataStr = string.Empty;
        if (data != null)
        {
            switch (GameConst.CurrentLanguageType)
            {
                case (int)LanguageType.Chinese://中文
                    multilingualDataStr = data.CN;
                    break;
                case (int)LanguageType.English:
                    multilingualDataStr = data.EN;
                    break;
            }
        }
        return multilingualDataStr;
    }
}
