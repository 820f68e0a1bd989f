/// <summary>
/// Sets of enemy attack sounds; csBoss holds one of them for each boss.
/// </summary>
public enum EnemyAttackSoundTypes
{
    SwordsNGrunts,
    HitWithArms,
    HitWithArmsNGrunts,
    MetalClangs,
    ElectricHit
}
