/*
 * User request kinds: UserGroupInvitation is 1, then UserRemove 2 and VoucherRequest 3 by
 * position.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum UserRequestType
    {
        UserGroupInvitation = 1,
        UserRemove,
        VoucherRequest
    }
}
