/*
 * KPI template as returned, adding its numeric template ID.
 */
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class KPITemplateResponseDTO : KPITemplateBaseDTO
    {
        public int templateID { get; set; }
    }
}
