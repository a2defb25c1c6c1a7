/// <summary>
/// Indices of RoleControl.particle. 4 and 5 are the run particles that Move plays by number: 4 as
/// Santa Claus starts to run, 5 as the elk does.
/// </summary>
public enum ParticleType
{
    ELK_ATTACK = 0,
    SC_ATTACK = 1,
    ELK_RUN_FAR = 2,
    SC_RUN_FAR = 3,
    SLEEP_ONE = 6,
    SLEEP_TWO = 7,
    INVINCIBLE_ONE = 8,
    INVINCIBLE_TWO = 9,
}
