/*
 * Component type with a data source enum, a numeric type ID and a type name.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class ComponentTypeDTO:BaseDTO
    {
        public DataSourceType dataSourceType { get; set; }
        public int typeID { get; set; }
        public string typeName { get; set; }
    }
}
