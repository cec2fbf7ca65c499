/*
 * KPI template: a name and its list of items. Unlike most types here, it does not derive from
 * BaseDTO.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class KPITemplateBaseDTO
    {
        public string templateName { get; set; }
        public IList<KPITemplateItemDTO> templateItems { get; set; }
    }
}
