/// <summary>
/// Ui类型
/// </summary>
public class UIItemType
{
    /// <summary>
    /// 食物图片
    /// </summary>
    public const string FoodItemImg = "UI/Item/FoodItemImg";
    /// <summary>
    /// 筷子
    /// </summary>
    public const string Pegwood = "UI/Item/Pegwood";

    /// <summary>
    /// 金币
    /// </summary>
    public const string Gold = "UI/Item/Gold";

    /// <summary>
    /// 金币群
    /// </summary>
    public const string GoldGroup = "UI/Item/GoldGroup";
    /// <summary>
    /// 默认Ui对象
    /// </summary>
    public const string Img_Defual = "UI/Item/Image";
    /// <summary>
    /// 可拖拽的食物图片
    /// </summary>
    public const string CanDropFoodItemImg = "UI/Item/CanDropFoodItem";
    /// <summary>
    /// 搅拌机食物
    /// </summary>
    public const string BlendStirMoveFoodItem = "UI/Item/BlendStirMoveFoodItem";
    /// <summary>
    /// 类型为3的食物
    /// </summary>
    public const string FoodType_Three = "UI/Item/FoodType_Three";
    /// <summary>
    /// 类型为4的食物
    /// </summary>
    public const string FoodType_Four = "UI/Item/FoodType_Four";
    /// <summary>
    /// 类型为6的食物
    /// </summary>
    public const string FoodType_Six = "UI/Item/FoodType_Six";
    /// <summary>
    /// 类型为7的食物
    /// </summary>
    public const string FoodType_Seven = "UI/Item/FoodType_Seven";
    /// <summary>
    /// 调料食物列表
    /// </summary>
    public const string Five_RelishDish = "UI/Relish/RelishDish_Five";
    /// <summary>
    /// 调料食物列表
    /// </summary>
    public const string Three_RelishDish = "UI/Relish/RelishDish_Three";
    /// <summary>
    /// 调料味道特效
    /// </summary>
    public const string RelishEffect_Img = "UI/Relish/Img_RelishEffect";
    /// <summary>
    /// 搅拌鸡蛋特效动画
    /// </summary>
    public const string Animation_Egg = "UI/Animation_Item/Animation_Egg";
    /// <summary>
    /// 搅拌面条动画
    /// </summary>
    public const string Animation_Noodle = "UI/Animation_Item/Animation_Noodle";
    /// <summary>
    /// 拖拽手势动画
    /// </summary>
    public const string Animation_Finger = "UI/Animation_Item/Guide_Finger";
    /// <summary>
    /// 搅拌鸡蛋动画
    /// </summary>
    public const string Animation_StirEgg = "UI/Animation_Item/StirEgg_Animation";
}
