/*
 * Abstract base for power trains: name, description, site and component list. The add, edit and
 * response types all share it.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public abstract class PowerTrainBaseDTO : BaseDTO
    {
        public string powerTrainName { get; set; }
        public string powerTrainDescription { get; set; }
        public PowerTrainSiteDTO site { get; set; }
        public IList<ComponentDTO> componentList { get; set; }
    }
}
