/*
 * Grant kinds with lowercase-first names, numbered by position from password at 0 to refreshToken
 * at 2.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum GrantType
    {
        password,
        apiKey,
        refreshToken
    }
}
