/*
 * One power-train component: string ID, name and component type.
 */
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class ComponentDTO : BaseDTO
    {
        public string componentID { get; set; }
        public string componentName { get; set; }
        public ComponentTypeDTO componentType { get; set; }
    }
}
