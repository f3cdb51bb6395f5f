/// <summary>
/// STAGE and ENDLESS index UserInfo.highScore.
/// </summary>
public enum GAME_MODE
{
    STAGE = 0,
    ENDLESS = 1,
}

public enum SCENE_KIND
{
    MAIN,
    INGAME,
    GAME_OVER,
    BALL_SHOP,
}

/// <summary>
/// PopupManager reads its popups by the values 0 to Count-1.
/// </summary>
public enum POPUP_KIND
{
    STOP,
    CONTINUE,
    SOTRE,
    SETTING,
}

/// <summary>
/// Kind 0 is a bar, like N_NORMAL. N_BOMB is the Bomb block.
/// </summary>
public enum BLOCK_KIND
{
    P_NORMAL = 0,
    N_NORMAL,
    N_SHORT,
    P_MOVING,
    N_MOVING,
    N_STAR,
    N_GEAR,
    N_FAN,
    N_SWING,
    N_SWING_HAMMER,
    N_SWING_CHAIN,
    N_SWING_BOMB,
    N_SHOOTER,
    N_SHOOTER_STAR,
    N_SHOOTER_GEAR,
    N_CIRCLE,
    N_RECTANGLE,
    N_TRIANGLE,
    P_CIRCLE,
    P_RECTANGLE,
    P_TRIANGLE,
    P_CANNON,
    N_NEEDLE_BLOCK,
    N_BOMB,
}

public enum WALLBLOCK_KIND
{
    NEEDLE,
    MOVING_NEEDLE,
    POSITIVE,
}

/// <summary>
/// In the order of the sheets' p_gate, n_gate, p_gate_haveBlock and n_gate_haveBlock.
/// </summary>
public enum GATE_KIND
{
    P_GATE = 0,
    N_GATE,
    P_GATE_HB,
    N_GATE_HB,
}

public enum COLOR_KIND
{
    RED,
    YELLOW,
    GREEN,
    BLUE,
    PURPLE,
}

/// <summary>
/// The value picks the draw clip ("Gacha" + value) and its pang effect.
/// </summary>
public enum GRADE
{
    COMMON,
    RARE,
    EPIC,
}

public enum BALLSHOP_STATE
{
    LIST,
    GACHA,
}

public enum EffectSound
{
    ButtonClick,
    Rolling,
    GetBall,
    Shoot,
    HighScore,
    Revive,
    GameResult,
    Death,
    Hit_Positive,
    Get_Gems,
    GoalLine,
    BoomTimer,
    Booom,
}

public enum SoundType
{
    SFX,
    Bgm,
}

public enum RewardPlacement
{
    ContinueReward,
    CoinBonusReward,
    CoinReward,
}

public enum RANKING_TYPE
{
    STAGE,
    ENDLESS,
}

public enum ShopCellType
{
    AdRemove,
    Coin,
}

public enum ResultBannerType
{
    AdRemove,
    BallGacha,
    MPReward,
}

public enum SaveDataType
{
    UserInfo,
}
