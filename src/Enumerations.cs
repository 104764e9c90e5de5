/// <summary>
/// Game-wide enums for input actions, alignment, character size, clothing, expressions, platforms,
/// ad banners, liquids, mounts, particles, subscription and unlock state, and layering.
/// </summary>
public enum ActionType
{
    Down,
    Up,
    Click,
    Hold,
    LevelSync,

    CharacterToGame,
    CharacterToGUI,
}

public enum AllignType
{
    All,
    X,
    Y,
}

public enum CharacterSize
{
    Small,
    Normal,
    Big,
}

public enum ClothesType
{
    Upper,
    Lower,
    Full,
}

public enum ExpressionType
{
    Neutral,    //中立表情
    Smile,      //微笑
    Open,       //张嘴
    Eat,        //吃东西
    Laugh,      //大笑
    Wow,        //惊叹
    Mad,        //生气
    Drink,      //喝东西
    Talk,       //说话
    Warcry,     //伤心
    Pleasure,   //偷笑
    /// <summary>
    /// None is last, with value 11, so inserting expressions before it renumbers None.
    /// </summary>
    None,
}

public enum GameOSType
{
    Android,
    iOS,
    iOSFree,
}

public enum IronSourceBannerPosition
{
    /// <summary>
    /// Explicit values start at 1, so default(IronSourceBannerPosition) is 0 and matches no named
    /// member.
    /// </summary>
    TOP = 1,
    BOTTOM = 2,
}

public enum IronSourceBannerSize{
	BANNER = 1,
	LARGE_BANNER = 2,
	RECTANGLE_BANNER = 3, 
	/// <summary>
	/// Obsolete: referring to TABLET_BANNER gives a compiler warning, but the value 4 stays in the
	/// enum.
	/// </summary>
	[System.Obsolete]    
	TABLET_BANNER = 4,
	SMART_BANNER = 5}

public enum LiquidActionType
{
    None,            //没动作(刚开始)
    Take,            //拿容器
    Give,            //给容器
    Drink,           //手动条时的"喝"状态, 这状态中, 牙刷条/吸管条都禁用
    DoNothing,       //非吸血鬼时接触了容器, 则吃木有响应!
    Done,            //完成(杯空)
}

public enum LiquidDrinkerType
{
    Char,     //角色
    Animal,   //动物
}

public enum LiquidType
{
    Food,
    Medical,
}

public enum MountType
{
    Hat,
    Glasses,
    Beard,
    Shoes,
    Necklace,
    RightHand,
    LeftHand,
    BothHands,
    Instrument,
    Body,
    LeftLeg,
    RightLeg,
    Tooth,
    Gloves,//手套
    Mouth,//嘴
    Ears,//耳环
}

public enum ParticleType
{
    /// <summary>
    /// Null is 0, the default of an unset ParticleType field such as EffectData.m_EffectType. Add
    /// new effects at the end, because Unity serializes enum fields by number and an earlier
    /// insertion shifts saved values.
    /// </summary>
    Null,
    ClothesWear,
    MagicDust,
    MagicDustRed,
    WaterSplashEffect,
    PackOpen,
    RockShards,
    WaterFlowEffect,
    SparksHit,
    SteamParticle,
    WetParticle,
    SteamForce,
    KalveCreation,
    RockShardsLine,
    Eating,
    MagicEggHatch,
    FoamParticles,
    ResizeToSmall,
    ResizeToBig,
    Notes,
    GUIWaterEffect,
    BatAppearing,
    GausybesRagasBurst,
    FoamParticlesAdditive,
    CharGlowGrow,
    CharGlowShrink
}

public enum SubscribeState
{
    NoInternet,
    BadEmail,
    Sending,
    Subscribed,
    Done
}

public enum UnlockType
{
    Unlock_floor1,
    Unlock_floor2,
    Unlock_floor3,
    Unlock_floor4,
    Unlock_all
}

public enum ZLayer
{
    Idle,
    PlaceHolder,
    Selected,
    ForeGround,
    Elevator
}
