/// <summary>
/// Animation names passed to the Spine skeleton, grouped as constants so every caller uses the same
/// spelling of each clip name.
/// </summary>
public static class SpineAnimationType
{
    public const string Eat = "eat";
    public const string Jujue = "jujue";
    public const string Stand_zuozi = "stand_zuozi";
    public const string Stand_bukaixin = "stand_bukaixin";
    public const string Shangyizi = "shangyizi";
    public const string Bukaixin_xiayizi = "bukaixin_xiayizi";
    public const string Kaixin_xiayizi = "kaixin_xiayizi";
    public const string Walk = "walk";
    public const string Walk_bukaixin = "walk_bukaixin";
}
