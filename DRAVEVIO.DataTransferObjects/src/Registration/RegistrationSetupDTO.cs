/*
 * Data for building a registration form: country, language and security question options, plus the
 * password policy.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Registration
{
    public class RegistrationSetupDTO : BaseDTO
    {
        public IList<CountryDTO> CountriesKeyValues { get; set; }
        public IList<LanguageDTO> LanugagesKeyValues { get; set; }
        public PasswordPolicyDTO PasswordPolicy { get; set; }
        public IList<SecurityQuestionDTO> SecurityQuestionsKeyValues { get; set; }
    }
}
