/*
 * Defines the string keys for sound effects as static readonly fields, grouped into pick, drop and
 * castle classes; the castle keys are split further into a general set and the nested Floor1,
 * Floor2 and Floor3 classes. Each key carries a prefix for its group: P_ for pick, D_ for drop, C_
 * for general castle sounds, and C_F1_, C_F2_ or C_F3_ for the floors.
 * DataSoundManager.GetCustomSound finds a clip only when a CustomSound2 entry's m_SoundEnum holds
 * exactly the same text, so the value, not the field name, is what has to match the asset data.
 */
using UnityEngine;

/// <summary>
/// No pick key equals a drop or castle key. A P_ key is still found if its entry sits in any of the
/// six lists, because GetCustomSound searches them all.
/// </summary>
public static class PickSounds
{
    /// <summary>
    /// P_Null is an ordinary key: GetCustomSound returns a clip for it when some entry carries that
    /// text, and null otherwise.
    /// </summary>
    public static readonly string Null = "P_Null";
    /// <summary>
    /// The same field name maps to different text in each class; for example, Metal gives P_Metal
    /// here and D_Metal in DropSounds.
    /// </summary>
    public static readonly string Pick = "P_Pick";
    public static readonly string Metal = "P_Metal";
    public static readonly string Clothes = "P_Clothes";
    public static readonly string Tesla = "P_Tesla";
    public static readonly string Wood = "P_Wood";
    public static readonly string Clay = "P_Clay";
    public static readonly string Glass = "P_Glass";
    public static readonly string Plastic = "P_Plastic";
    public static readonly string Hay = "P_Hay";
    public static readonly string Book = "P_Book";
    public static readonly string Chain = "P_Chain";
    /// <summary>
    /// Spray and Tool exist only as pick keys, and DropSounds has no matching entries, so the two
    /// sets do not match one to one.
    /// </summary>
    public static readonly string Spray = "P_Spray";
    public static readonly string Tool = "P_Tool";
    public static readonly string Stone = "P_Stone";
    public static readonly string Treasure = "P_Treasure";

    /// <summary>
    /// Projectile follows the same P_ pattern, although it is set apart from the material keys.
    /// </summary>
    public static readonly string Projectile = "P_Projectile";
}
/// <summary>
/// The drop keys repeat most of the pick names, with D_ in place of P_.
/// </summary>
public static class DropSounds
{
    public static readonly string Null = "D_Null";
    public static readonly string Drop = "D_Drop";
    public static readonly string Metal = "D_Metal";
    public static readonly string Clothes = "D_Clothes";
    public static readonly string Tesla = "D_Tesla";
    public static readonly string Wood = "D_Wood";
    public static readonly string Clay = "D_Clay";
    public static readonly string Glass = "D_Glass";
    public static readonly string Plastic = "D_Plastic";
    public static readonly string Hay = "D_Hay";
    public static readonly string Book = "D_Book";
    public static readonly string Chain = "D_Chain";
    /// <summary>
    /// Keptuve appears only in this class and has no pick counterpart.
    /// </summary>
    public static readonly string Keptuve = "D_Keptuve";
    public static readonly string Stone = "D_Stone";
    public static readonly string Treasure = "D_Treasure";

    public static readonly string Projectile = "D_Projectile";
}
/// <summary>
/// Floor keys add F1_, F2_ or F3_ after the C_ prefix; for example, Floor2.Viola is C_F2_Viola.
/// </summary>
public static class CastleSounds
{
    #region General
    /// <summary>
    /// Because these are static readonly fields rather than const, they cannot serve as switch case
    /// labels or attribute arguments; compare them with == or Equals instead.
    /// </summary>
    public static readonly string Null = "C_Null";
    public static readonly string FireLoop = "C_FireLoop";
    public static readonly string WaterLoop = "C_WaterLoop";
    public static readonly string WaterSplash = "C_WaterSplash";
    public static readonly string Snap = "C_Snap";
    public static readonly string MagicDust = "C_MagicDust";
    public static readonly string GateLoop = "C_GateLoop";
    public static readonly string GateClose = "C_GateClose";
    public static readonly string DoorsOpen = "C_DoorsOpen";
    public static readonly string DoorsClose = "C_DoorsClose";
    public static readonly string Trash = "C_Trash";
    public static readonly string CurtainsOpen = "C_CurtainsOpen";
    public static readonly string CurtainsClose = "C_CurtainsClose";
    public static readonly string DrawerOpen = "C_DrawerOpen";
    public static readonly string DrawerClose = "C_DrawerClose";
    public static readonly string CandleOn = "C_CandleOn";
    public static readonly string CandleOff = "C_CandleOff";
    public static readonly string TorchOn = "C_TorchOn";
    public static readonly string TorchOff = "C_TorchOff";
    public static readonly string TorchBurn = "C_TorchBurn";
    public static readonly string FireplaceBurn = "C_FireplaceBurn";
    public static readonly string KeyLockSnap = "C_KeyLockSnap";
    /// <summary>
    /// Elevator creates a sound object from this key when a trip starts and destroys that object
    /// when the tween finishes.
    /// </summary>
    public static readonly string ElevatorLoop = "C_ElevatorLoop";
    /// <summary>
    /// Elevator plays this key once on arrival, passing the elevator collider's transform.
    /// </summary>
    public static readonly string ElevatorStop = "C_ElevatorStop";
    public static readonly string ElevatorStart = "C_ElevatorStart";
    public static readonly string ClosetScroll = "C_ClosetScroll";
    public static readonly string FireSnapAdditive = "C_FireSnapAdditive";
    public static readonly string WaterSplashStronger = "C_WaterSplashStronger";
    public static readonly string DrinkSound = "C_DrinkSound";
    /// <summary>
    /// Numbered variants such as FishJump1 to FishJump4 are separate keys: each needs its own list
    /// entry, and choosing among them is left to the caller.
    /// </summary>
    public static readonly string FishJump1 = "C_FishJump1";
    public static readonly string FishJump2 = "C_FishJump2";
    public static readonly string FishJump3 = "C_FishJump3";
    public static readonly string FishJump4 = "C_FishJump4";
    public static readonly string ChestOpen = "C_ChestOpen";
    public static readonly string ChestClose = "C_ChestClose";
    public static readonly string MagicShrink = "C_MagicShrink";
    public static readonly string MagicGrow = "C_MagicGrow";
    #endregion
    #region Floor1
    /// <summary>
    /// A nested static class, referenced as CastleSounds.Floor1 followed by the field name.
    /// </summary>
    public static class Floor1
    {
        public static readonly string HenActivate = "C_F1_HenActivate";
        public static readonly string Hen1 = "C_F1_Hen1";
        public static readonly string Hen2 = "C_F1_Hen2";
        public static readonly string Hen3 = "C_F1_Hen3";
        public static readonly string HenEat = "C_F1_HenEat";
        public static readonly string EggHatch = "C_F1_EggHatch";
        public static readonly string SpongeLoop = "C_F1_SpongeLoop";
        public static readonly string SoapLoop = "C_F1_SoapLoop";
        public static readonly string HorseComb = "C_F1_HorseComb";
        public static readonly string WellRoll = "C_F1_WellRoll";
        public static readonly string WellEnd = "C_F1_WellEnd";
        public static readonly string WellSplash = "C_F1_WellSplash";
        public static readonly string MattressSnap = "C_F1_MattressSnap";
        public static readonly string ChainSnap = "C_F1_ChainSnap";
        public static readonly string FenceOpen = "C_F1_FenceOpen";
        public static readonly string FenceClose = "C_F1_FenceClose";
        public static readonly string AnchorDown = "C_F1_AnchorDown";
        public static readonly string AnchorUp = "C_F1_AnchorUp";
        public static readonly string SailDown = "C_F1_SailDown";
        public static readonly string SailUp = "C_F1_SailUp";
        public static readonly string BatFlyOut = "C_F1_BatFlyOut";
        public static readonly string BatBlink = "C_F1_BatBlink";
        public static readonly string SpiderRelease = "C_F1_SpiderRelease";
        public static readonly string PiemensDudele = "C_F1_PiemensDudele";
    }
    #endregion
    #region Floor2
    /// <summary>
    /// Several Floor2 keys share a stem and differ only by a trailing digit, such as SoupPotVocal1
    /// to SoupPotVocal3, or Liutna1 and Liutna2.
    /// </summary>
    public static class Floor2
    {
        public static readonly string BakingLoop = "C_F2_BakingLoop";
        public static readonly string KettleWhistle = "C_F2_KettleWhistle";
        public static readonly string BoilingPot = "C_F2_BoilingPot";
        public static readonly string BakeryWhistle = "C_F2_BakeryWhistle";
        public static readonly string BakeryOpen = "C_F2_BakeryOpen";
        public static readonly string BakeryClose = "C_F2_BakeryClose";
        public static readonly string SoupPotVocal1 = "C_F2_SoupPotVocal1";
        public static readonly string SoupPotVocal2 = "C_F2_SoupPotVocal2";
        public static readonly string SoupPotVocal3 = "C_F2_SoupPotVocal3";
        public static readonly string MousePeekOut = "C_F2_MousePeekOut";
        public static readonly string SamovarasVocal1 = "C_F2_SamovarasVocal1";
        public static readonly string SamovarasVocal2 = "C_F2_SamovarasVocal2";
        public static readonly string Dudmaisis = "C_F2_Dudmaisis";
        public static readonly string Fleita = "C_F2_Fleita";
        public static readonly string Ksilofonas = "C_F2_Ksilofonas";
        public static readonly string Liutna1 = "C_F2_Liutna1";
        public static readonly string Liutna2 = "C_F2_Liutna2";
        public static readonly string Skrabalas = "C_F2_Skrabalas";
        public static readonly string Tamburinas = "C_F2_Tamburinas";
        public static readonly string Viola = "C_F2_Viola";
        public static readonly string CobraFlute = "C_F2_CobraFlute";
        public static readonly string BlowFlames = "C_F2_BlowFlames";
    }
    #endregion
    #region Floor3
    /// <summary>
    /// RockFly and HitGround each come in four numbered variants.
    /// </summary>
    public static class Floor3
    {
        public static readonly string FireGust = "C_F3_FireGust";
        public static readonly string FireBlaze = "C_F3_FireBlaze";
        public static readonly string RockFly1 = "C_F3_RockFly1";
        public static readonly string RockFly2 = "C_F3_RockFly2";
        public static readonly string RockFly3 = "C_F3_RockFly3";
        public static readonly string RockFly4 = "C_F3_RockFly4";
        public static readonly string HitGround1 = "C_F3_HitGround1";
        public static readonly string HitGround2 = "C_F3_HitGround2";
        public static readonly string HitGround3 = "C_F3_HitGround3";
        public static readonly string HitGround4 = "C_F3_HitGround4";
        public static readonly string CatapultFire = "C_F3_CatapultFire";
        public static readonly string Dumples = "C_F3_Dumples";
        public static readonly string HammerHit = "C_F3_HammerHit";
        public static readonly string CannonBarrelUp = "C_F3_CannonBarrelUp";
        public static readonly string CannonBarrelDown = "C_F3_CannonBarrelDown";
        public static readonly string CannonWickBurn = "C_F3_CannonWickBurn";
        public static readonly string CannonFire = "C_F3_CannonFire";
        public static readonly string CannonRoll = "C_F3_CannonRoll";
        public static readonly string CannonSnap = "C_F3_CannonSnap";
        public static readonly string SharpeningGuns = "C_F3_SharpeningGuns";
        public static readonly string GlobeSpin = "C_F3_GlobeSpin";
        public static readonly string PianoOpen = "C_F3_PianoOpen";
        public static readonly string PianoClose = "C_F3_PianoClose";
        public static readonly string ShowerLoop = "C_F3_ShowerLoop";
        public static readonly string ToothBrushLoop = "C_F3_ToothBrushLoop";
        public static readonly string Shampoo = "C_F3_Shampoo";
        public static readonly string ToiletFart = "C_F3_ToiletFart";
        public static readonly string ClockTick = "C_F3_ClockTick";
        public static readonly string ClockDingDong = "C_F3_ClockDingDong";
        public static readonly string PerfumeSpray = "C_F3_PerfumeSpray";
        public static readonly string ToiletFlush = "C_F3_ToiletFlush";
        public static readonly string HandleSqueakOpen = "C_F3_HandleSqueakOpen";
        public static readonly string HandleSqueakClose = "C_F3_HandleSqueakClose";
        public static readonly string KalveMetalHeating = "C_F3_KalveMetalHeating";
        public static readonly string Klavesinas1 = "C_F3_Klavesinas1";
        public static readonly string Klavesinas2 = "C_F3_Klavesinas2";
        /// <summary>
        /// Changing the text of any key here changes what is looked up, so CustomSound2 entries
        /// that still hold the old text stop matching, and GetCustomSound returns null for them.
        /// </summary>
        public static readonly string TreasureChestSnap = "C_F3_TreasureChestSnap";
    }
    #endregion
}
