/*
 * KPI template creation payload, identical to the base template.
 */
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{

    public class KPITemplateAddDTO : KPITemplateBaseDTO
    {
    }
}
