/// <summary>
/// 出包渠道：QHO 为 360 渠道包（开始界面显示 360 按钮）
/// </summary>
public enum BuildType
{
    Normal,
    QHO
}

/// <summary>
/// 关卡玩法：跑酷、飞行、战斗（无尽攻击）
/// </summary>
public enum GameMode
{
    Runner,
    Fly,
    Attack
}

/// <summary>
/// 关卡方案：Single 时主角入场先对话再开跑
/// </summary>
public enum ChapterMode
{
    Single
}

/// <summary>
/// 生物类型，用于查找该类生物的 debuff 表
/// </summary>
public enum BiontType
{
    Player
}

/// <summary>
/// 生物身上的 debuff：无、灼烧、冰冻、破甲
/// </summary>
public enum DeBuff
{
    Null,
    Firing,
    Forzen,
    Arp
}

/// <summary>
/// 受创类型（受击特效）
/// </summary>
public enum hurtEffectType
{
    Normal
}

/// <summary>
/// 地面机关：上升电梯、下降电梯、门、炸弹
/// </summary>
public enum trapType
{
    elevlatorU,
    elevatorD,
    door,
    bomb
}

/// <summary>
/// 弹簧：固定弹床、绳索
/// </summary>
public enum SpringType
{
    fixedSpring,
    rope
}

/// <summary>
/// 界面位置（打点页面）。GiftController/DoubleGift 用 (int) 值与运营配置的页面号比较，值固定。
/// </summary>
public enum LogUiPos
{
    start = 0,
    selectRole = 1,
    weaponUp = 2,
    selectCapter = 3,
    gamePause = 4,
    dead = 5,
    gamePanel = 6,
    pet = 7,
    shopPanel = 8,
    WinPanel = 9
}

/// <summary>
/// 弹出礼包类型。0..8 与 GiftController.GetGiftType 的配置号一致，并作 popCounts 的下标。
/// </summary>
public enum GiftType
{
    NONE = -1,
    XSLB = 0,
    THLB = 1,
    CZLB = 2,
    ZZVIP = 3,
    SQTZ = 4,
    XCWZLB = 5,
    XGTHLB = 6,
    CWLB = 7,
    RWDLB = 8
}

/// <summary>
/// 二次确认界面的类型
/// </summary>
public enum secondSureType
{
    Gold,
    Diamond,
    Shield,
    Strength
}

/// <summary>
/// 扫荡奖励提示的类型
/// </summary>
public enum achieveType
{
    Coin,
    Diamond,
    PetFood
}

/// <summary>
/// 英雄序号（_savePlayers 下标）
/// </summary>
public enum MechaID
{
    XiaoCheng = 1,
    XiaoGuo = 2,
    Mars = 3
}

/// <summary>
/// 英雄序号：QiDai（期待）是没有皮肤的第 4 个英雄
/// </summary>
public enum EnumPlayerType
{
    QiDai = 3
}

/// <summary>
/// 关卡序号：Start 为新手第一关，First 为其后一关
/// </summary>
public enum CapterLevel
{
    Start = 0,
    First = 1
}

/// <summary>
/// 更新包下载状态
/// </summary>
public enum IsDownload
{
    unDownload,
    fail,
    success
}
