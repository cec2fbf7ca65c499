namespace DRAVEVIO.DataTransferObjects
{
    /// <summary>
    /// Base Data Transfer Object.
    /// </summary>
    public abstract class BaseDTO
    {
    }
}
