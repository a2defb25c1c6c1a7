using UnityEngine;

public class elkControl : RoleBase
{
}
