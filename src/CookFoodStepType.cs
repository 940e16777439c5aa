/// <summary>
/// 烹饪的步骤类型
/// </summary>
public enum CookFoodStepType
{
    /// <summary>
    /// 切
    /// </summary>
    Chop = 1,

    /// <summary>
    /// 翻炒
    /// </summary>
    StirFry = 2,

    /// <summary>
    /// 手动翻炒
    /// </summary>
    ManualStirring = 3,

    /// <summary>
    /// 穿烤肉
    /// </summary>
    kebab = 4,

    /// <summary>
    /// 重型烧烤
    /// </summary>
    Barbecue = 5,

    /// <summary>
    /// 搅拌机搅拌
    /// </summary>
    BlenderStirring = 6,

    /// <summary>
    /// 烘焙
    /// </summary>
    Bake = 7,

    /// <summary>
    /// 包装团
    /// </summary>
    PacketStuffing = 8,

    /// <summary>
    /// 炸锅炸
    /// </summary>
    Fried = 9,

    /// <summary>
    /// 电饭煲
    /// </summary>
    Cook = 10,

    /// <summary>
    /// 压力面条
    /// </summary>
    PressureNoodle = 11,

    /// <summary>
    /// 冷风机
    /// </summary>
    Frozen = 12,

    /// <summary>
    /// 擦碎机
    /// </summary>
    Grater = 13,

    /// <summary>
    /// 去皮
    /// </summary>
    Peel = 14,
}
