/*
 * Country option as an integer key and a string value.
 */
namespace DRAVEVIO.DataTransferObjects.Registration
{
    public class CountryDTO
    {
        public int Key { get; set; }
        public string Value { get; set; }
    }
}
