/// <summary>
/// 道具类型
/// </summary>
public enum SpawnType
{
    // 障碍物
    Shikuai1,           // 石块1
    /// <summary>
    /// Members take implicit values from zero in declaration order; inserting or reordering shifts
    /// every later value.
    /// </summary>
    Shikuai2,           // 石块2
    Shikuai3,           // 石块3
    Tiaotai,            // 跳台
    Gold,               // 金币

    Gudingpxie,         // 固定的螃蟹
    Qiqiuzhadan,        // 气球炸弹
    Lansedaxiang,       // 蓝色大象

    Xiaomatou,          // 小木头
    Yidongeyu,          // 移动的鳄鱼
    Gudingeyu,          // 固定的鳄鱼
    Xiaohuangya,        // 小黄鸭
    Tiaochushuimianqingwa, // 跳出水面的青蛙

    Yuwang,             // 鱼网
    Shuilei,            // 水雷
    Yuqun,              // 鱼群

    Fumu,               // 浮木
    Xinbiao,            // 信标

    Shandongyanshi1,    // 山洞顶部掉下来的岩石1
    Shandongyanshi2,    // 山洞顶部掉下来的岩石2
    Shizhu1,            // 石柱（被拦住的时候）
    Shizhu2,            // 石柱（正常的时候）
    Zhongrushi,         // 钟乳状岩石
    Gudingshirenyu,     // 固定的食人鱼
    Daijiqingwa,        // 戴帽的青蛙
    Shirenhua1,         // 食人花1
    Piaofumuban,        // 飘浮木板
    Haitun,             // 海豚
    Shirenhua2,         // 食人花2
    ShaYuTou,
    HaitunTou,
    HuidongPanxie,      // 会动的螃蟹
    HuidongEyu,         // 会动的鳄鱼
    YidongShirenyu,     // 移动食人鱼
    YidongShirenyuHong, // 移动食人鱼红
    YidongShirenyuLan,  // 移动食人鱼蓝
    Boss1,              // Boss1

    上跳石头,           // 上跳石头
    下滑单道木牌,       // 下滑1道木牌
    下滑双道木牌,       // 下滑2道木牌
    下滑三道木牌,       // 下滑3道木牌
    下滑树,             // 下滑树
    大渔网,             // 大渔网
    大石头1,            // 渔场中的大石头1
    大石头2,            // 渔场中的大石头2
    小石头门,           // 渔场中的小石头门
    大石头门,           // 渔场中的大石头门
    木桶,               // 渔场中的木桶
    加速带,             // 加速带
    单道障碍树,         // 单道障碍树
    单道上走树,         // 单道上走树
    三道下滑树,         // 三道下滑树
    汉堡,               // 汉堡

    NPC小人,            // NPC小人

    /// <summary>
    /// These three group names share the value range with real kinds, so they count toward Num.
    /// </summary>
    障碍物,
    收集物,
    道具,

    /// <summary>
    /// Num stays last: it equals the count of the members above it, so new kinds must be added
    /// before it.
    /// </summary>
    Num					// 道具数量
};
