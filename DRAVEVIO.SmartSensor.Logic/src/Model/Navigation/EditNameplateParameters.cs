/*
 * Collects the state passed into and back out of nameplate editing: the asset and its images,
 * sensor and firmware details, manufacturer fields, nameplate data, plant, pending picture and
 * sensor feature requests, and the kind of edit under way. IsAssetUpdatedResult carries the
 * outcome back.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using System.Collections.Generic;


namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    public class EditNameplateParameters
    {
        /// <summary>
        /// Selects the edit being performed: a new asset, mandatory, optional or asset values, or
        /// regreasing.
        /// </summary>
        public enum NameplateAction
        {
            NewAsset,
            EditMandatoryValues,
            EditOptionalValues,
			EditAssetValues,
			EditRegreasing
        }

        public AssetExtendedResponse Asset { get; set; }

        public IAssetImageSet AssetImageSet { get; set; }

        public SensorTypeKey SensorTypeKey { get; set; }

        public string SensorIdentifier { get; set; }

        public string FirmwareVersion { get; set; }

        public string MotorClass { get; set; }

        public string DeManufacturer { get; set; }

        public string NdeManufacturer { get; set; }

        public NameplateData Nameplate { get; set; }

        public string AssetName { get; set; }

        public string AuthenticationID { get; set; }

        public string SerialNumber { get; set; }

        public string Description { get; set; }

        public PlantResponse Plant { get; set; }

        public NameplateAction Action { get; set; }

        /// <summary>
        /// Private setter: callers add picture requests to the list made in the constructor instead
        /// of swapping it.
        /// </summary>
        public ICollection<AddPictureForAssetUseCase.Parameter> AddPictureRequests { get; private set; }

        public ICollection<SensorFeatureRequest> SensorFeatureRequests { get; set; }

        public int? ConfigurationProfileID { get; set; }

        public bool IsAssetUpdatedResult { get; set; }

        /// <summary>
        /// Nameplate and both request lists start non-null, so a new instance can be filled without
        /// null checks.
        /// </summary>
        public EditNameplateParameters()
        {
            Nameplate = new NameplateData();
            AddPictureRequests = new List<AddPictureForAssetUseCase.Parameter>();
            SensorFeatureRequests = new List<SensorFeatureRequest>();
        }
    }
}
