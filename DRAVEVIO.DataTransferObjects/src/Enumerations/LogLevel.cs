/*
 * Log severities from Error at 1 to Debug at 4, with Undefined at 0; a lower value means a more
 * severe level.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum LogLevel
    {
        Undefined = 0,
        Error = 1,
        Warning = 2,
        Info = 3,
        Debug = 4
    }
}
