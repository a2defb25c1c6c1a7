/// <summary>
/// Tells the two roles apart; RoleBase picks each role's skeleton and animations by it.
/// </summary>
public enum RoleId
{
    SANTACLAUS,
    ELK,
}
