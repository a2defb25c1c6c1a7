/// <summary>
/// Two movers, Santa Claus and the elk, with the same member names as RoleId.
/// </summary>
public enum Mover
{
    SANTACLAUS,
    ELK,
}
