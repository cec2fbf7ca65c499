/*
 * Registration outcome: a message text and an integer status.
 */
namespace DRAVEVIO.DataTransferObjects.Registration
{
    public class RegistrationResponseDTO : BaseDTO
    {
        public string Message { get; set; }
        public int Status { get; set; }
    }
}
