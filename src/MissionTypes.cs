/// <summary>
/// Kinds of mission checkpoint.
/// </summary>
public enum MissionTypes
{
    CommandoFight,
    EleminateEnemy,
    TanksBattle
}
