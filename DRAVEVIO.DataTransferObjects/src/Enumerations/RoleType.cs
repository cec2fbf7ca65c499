/*
 * Role kinds: Undefined at 0, then AssetRole 1 and UserRole 2 by position.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum RoleType
    {
        Undefined = 0,
        AssetRole,
        UserRole
    }
}
