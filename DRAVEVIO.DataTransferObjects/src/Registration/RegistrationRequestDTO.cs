/*
 * Registration form submission as a list of string key-value pairs.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Registration
{
    public class RegistrationRequestDTO : BaseDTO
    {
        public List<KeyValuePair<string, string>> RegistrationFields { get; set; }
    }
}
