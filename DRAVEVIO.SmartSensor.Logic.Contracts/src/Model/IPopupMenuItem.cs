/*
 * Read-only menu entry exposing an id, title and description through getters only.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public interface IPopupMenuItem
    {  
        int Id { get; }

        string Title { get; }

        string Description { get; }
    }
}
