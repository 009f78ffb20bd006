/// <summary>
/// Sprite names and texts of the challenge-level panels.
/// </summary>
public static class ConstType
{
    public const string WIN_SPRTENAME = "gk_shengli";
    public const string LOSE_SPRITENAME = "gk_shibai";
    public const string LIANG_STAR = "gk_liangxing";
    public const string AN_STAR = "gk_anxing";
    public const string VIP_LINGQU_NAME = "gk_vip_lingqu";
    public const string VIP_YILINGQU_NAME = "gk_vip_yilingqu";
    public const string PERMANENT_PHYSICAL = "永久";
}
