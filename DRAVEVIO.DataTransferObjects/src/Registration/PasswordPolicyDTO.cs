/*
 * Password policy limits: minimum number of character types, minimum password length and minimum
 * security answer length.
 */
namespace DRAVEVIO.DataTransferObjects.Registration
{
    public class PasswordPolicyDTO
    {
        public int MinimumNumberOfCharacterTypes { get; set; }
        public int MinimumPasswordLength { get; set; }
        public int MinimumSecurityAnswerLength { get; set; }
    }
}
