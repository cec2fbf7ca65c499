/*
 * Language option as a string key and a string value.
 */
namespace DRAVEVIO.DataTransferObjects.Registration
{
    public class LanguageDTO
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
