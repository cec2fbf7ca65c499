/*
 * Holds the unique id of a plant created by the add-plant page.
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class AddPlantParameters
    {
        public string AddedPlantUniqueId { get; set; }
    }
}
