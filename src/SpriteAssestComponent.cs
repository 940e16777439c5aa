/*
 * Holds the game's sprite atlases and exposes them through the static Instan, which is set in
 * Awake. LoadSpriteAssest must run once before any getter is used. It instantiates each atlas
 * prefab hidden, keeps that prefab's SpriteData component keyed by its resource path, and loads
 * the gray material. Each getter then picks one atlas by its path constant and asks it for a
 * sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteAssestComponent : MonoBehaviour
{
    //全局加载 Sprite
    public static SpriteAssestComponent Instan;
    //ChopFoodItemSprite
    private const string icon_ChopFoodItem = "Texture/ChopFoodItem_Texture";

    //Food Sprite 
    private const string icon_Food = "Texture/Food_Texture";

    //StepMove Sprite
    private const string icon_StepMoveIcon = "Texture/StepMoveIcon_Texture";

    //ChopTipsNum_Texture
    private const string icon_ChopTipsNum = "Texture/ChopTipsNum_Texture";

    //Loading_Texture
    private const string icon_Loading = "Texture/LoadingItem_Texture";

    //Effent_Texture
    private const string icon_RelishEffect = "Texture/RelishEffect_Texture";
    private int loadingIdnex;
    private FoodItemData foodItemData;


    /// <summary>
    /// This array sets the load order of the atlas prefabs, and each entry also becomes the
    /// dictionary key the getters look up.
    /// </summary>
    private string[] _spriteObjNams = new string[]
   {
        icon_ChopFoodItem,
        icon_Food,
        icon_StepMoveIcon,
        icon_ChopTipsNum,
        icon_Loading,
        icon_RelishEffect
   };

    private Dictionary<string, SpriteData> _spriteDataDic = new Dictionary<string, SpriteData>();
    private string grayMat = "Mat/Gray";

    //Gray Material
    public Material Mat_Gray;

    public void Awake()
    {
        Instan = this;
    }


    /// <summary>
    /// 加载初始化精灵图片
    /// </summary>
    public void LoadSpriteAssest()
    {
        for (int i = 0; i < _spriteObjNams.Length; i++)
        {
            GameObject go = LoadObjectHelper.LoadUIItemByType(_spriteObjNams[i], Vector3.zero, null, false);
            SpriteData data = go.GetComponent<SpriteData>();
            // Dictionary.Add throws on a duplicate key, so a second call to LoadSpriteAssest
            // fails. Before the first call, every getter throws KeyNotFoundException.
            _spriteDataDic.Add(_spriteObjNams[i], data);
        }

        Mat_Gray = Resources.Load<Material>(grayMat);
    }

    /// <summary>
    ///  根据图集名字得到图集内的精灵
    /// </summary>
    public Sprite GetFootSprite(string iconName)
    {
        return _spriteDataDic[icon_Food].GetSprite(iconName);
    }

    /// <summary>
    /// 得到StepMove Sprite
    /// </summary>
    public Sprite GetStepMoveSprite(string stepName)
    {
        return _spriteDataDic[icon_StepMoveIcon].GetSprite(stepName);
    }

    /// <summary>
    /// 根据菜品图片的名字 返回菜品图片对应的精灵图片
    /// </summary>
    public Sprite GetChopFoodItemSprite(int fooditemId)
    {
        // The looked-up record stays in the foodItemData field after this call returns.
        foodItemData = ReadExcelHelper.Instacne.GetFoodItemDataById(fooditemId);

        string iconName = default;

        //是否中文版
        if (GameConst.IsChinese)
        {
            // Chinese builds use Icon. Other builds prefer Icon_EN and fall back to Icon when
            // Icon_EN is null or empty.
            iconName = foodItemData.Icon;
        }
        else
        {
            if (!string.IsNullOrEmpty(foodItemData.Icon_EN))
                iconName = foodItemData.Icon_EN;
            else
                iconName = foodItemData.Icon;
        }

        return _spriteDataDic[icon_ChopFoodItem].GetSprite(iconName);
    }

    /// <summary>
    /// 根据数字 返回精灵图片
    /// </summary>
    public Sprite GetChopTipsNumSprite(int num)
    {
        // The number is first mapped to a sprite name through GameConst.ChopNumDic, and that name
        // is looked up in the tips-number atlas.
        return _spriteDataDic[icon_ChopTipsNum].GetSprite(GameConst.ChopNumDic[num]);
    }

    /// <summary>
    /// Loading 动画
    /// </summary>
    public Sprite GetLoadingSprite()
    {
        return _spriteDataDic[icon_Loading].GetSpeiteByIndex();
    }

    /// <summary>
    /// 享受效果图片
    /// </summary>
    public Sprite GetRelishEffectSprite(string spriteName)
    {
        return _spriteDataDic[icon_RelishEffect].GetSprite(spriteName);
    }
}
