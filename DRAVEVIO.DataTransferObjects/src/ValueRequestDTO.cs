namespace DRAVEVIO.DataTransferObjects
{
    /// <summary>
    /// Value data transfer object.
    /// </summary>
    public class ValueRequestDTO : BaseValueDTO
    {
    }
}
