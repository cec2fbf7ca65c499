/*
 * Security question option as a string key and a string value.
 */
namespace DRAVEVIO.DataTransferObjects.Registration
{
    public class SecurityQuestionDTO
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
