/// <summary>
/// 特效类型
/// </summary>
public class EffectType
{
    /// <summary>
    /// 煎水动画
    /// </summary>
    public const string Effect_Jianshui = "Effect/effect_jianshui";
    /// <summary>
    /// 解锁动画
    /// </summary>
    public const string Effect_Jiesuo = "Effect/effect_jiesuo";
    /// <summary>
    /// 煎饼星星动画
    /// </summary>
    public const string Effect_Star = "Effect/effect_star";
    /// <summary>
    /// 炸裂动画
    /// </summary>
    public const string Effect_Youpao = "Effect/effect_youpao";

    /// <summary>
    /// 热油动画
    /// </summary>
    public const string Effect_ReYou = "Effect/effect_youpao_Bowl";
    /// <summary>
    /// 油烟动画
    /// </summary>
    public const string Effect_Youyan = "Effect/effect_youyan";
    /// <summary>
    /// 蒸汽动画
    /// </summary>
    public const string Effect_Zhengqi = "Effect/effect_zhengqi";

    /// <summary>
    /// 水泡动画
    /// </summary>
    public const string Effect_Shuipao = "Effect/effect_shuipao";

    /// <summary>
    /// 芒果汁搅拌动画
    /// </summary>
    public const string Effect_ManguoJiang_InBlender= "Effect/effect_yeti_manguojiang_InBlender";
}
