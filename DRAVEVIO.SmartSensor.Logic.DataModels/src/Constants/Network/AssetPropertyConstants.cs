/*
 * Supplies the string keys by which asset properties are looked up, shown or hidden, sorted and
 * filtered. They fall into motor nameplate and greasing keys, pump nameplate keys, keys starting
 * with ECM_, and value-type and property-group names. Every member is a compile-time const, so its
 * string is copied into any code that reads it. Each string must match the stored key exactly,
 * including case and spelling as written.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Constants.Network
{
    /// <summary>
    /// The Constants class has two duties,they act as a  placeholders for following :
    /// 1) To know which properties to show/hide in the Serverside.Otherwise we would end up showing each and every property that is in database.
    /// 2) ServerSide Sorting and filtering (together with ValueTypeKey)
    /// </summary>
    public static class AssetPropertyConstants
    {
        #region NAMEPLATE MOTOR PROPERTIES

        // NOTE: Change the nameplate keys inside batch insert file

        public const string NameplateVoltage = "Nameplate_Voltage";
        public const string NameplateCurrent = "Nameplate_Current";
        public const string NameplateSpeed = "Nameplate_Speed";
        /// <summary>
        /// The key ends in PowerFact, not PowerFactor, so lookups must use the string as written.
        /// </summary>
        public const string NameplatePowerFactor = "Nameplate_PowerFact";
        public const string NameplatePower = "Nameplate_Power";
        public const string NameplateLineFrequency = "Nameplate_LineFrequency";
        public const string NameplateDsManufacturer = "Nameplate_DS_Manufacturer";
        public const string NameplateNdsManufacturer = "Nameplate_NDS_Manufacturer";
        public const string NameplateDsBearing = "Nameplate_DSBearing";
        public const string NameplateNdsBearing = "Nameplate_NDSBearing";
        public const string NameplateShaftHeight = "Nameplate_ShaftHeight";
        /// <summary>
        /// These three member names do not match their strings: MotorStandard holds MotorClass,
        /// MotorSupplyType holds MotorType, and MotorType holds ShaftRotationType, which is also
        /// the string of SensorFeatureConstants.ShaftRotationType.
        /// </summary>
        public const string MotorStandard = "MotorClass";
        public const string MotorSupplyType = "MotorType";
        public const string MotorType = "ShaftRotationType";
        /// <summary>
        /// Unlike its neighbours, this is a property value rather than a key.
        /// </summary>
        public const string UnknownBearingManufacturer = "Unknown";
        /// <summary>
        /// Both keys carry the Greasing_ prefix although their member names start with Nameplate.
        /// </summary>
        public const string NameplateMaxRunningTime = "Greasing_MaxRunningTime";
        public const string NameplateRatedTemp = "Greasing_RatedTemp";
        // used as key for changing Latch_Status value
        public const string GreasingEvent = "Greasing_Event";
        // used as key for setting Calibrated_Speed
        public const string CalibratedSpeed = "CalibratedSpeed";

        /// <summary>
        /// The drive-side key has no suffix; only the non-drive-side key adds NDS.
        /// </summary>
        public const string GreasingIsBearingSealedDs = "Greasing_IsBearingSealed";
        public const string GreasingIsBearingSealedNds = "Greasing_IsBearingSealedNDS";
        /// <summary>
        /// The stored key is InstalationID as written, which differs from the member name.
        /// </summary>
        public const string ServisInstallationId = "InstalationID";
        public const string BearingManufacturingTimestamp = "Bearing_ManufacturingTimestamp";
        public const string BearingPartNumber = "Bearing_PartNumber";
        public const string BearingNominalSpeed = "Bearing_NominalSpeed";
        #endregion

        #region NAMEPLATE PUMP PROPERTIES
        // NOTE: Change the nameplate pump keys inside batch insert file

        public const string PumpType = "PumpType";
        public const string PumpModel = "PumpModel";
        public const string PumpVoltage = "Pump_Voltage";
        public const string PumpSpeed = "Pump_RotationSpeed";
        public const string PumpFrequency = "Pump_Frequency";
        public const string PumpCurrent = "Pump_Current";
        public const string PumpPower = "Pump_Power";
        public const string PumpNumberOfBlades = "Pump_NoOfBlades";
        public const string PumpRatedFlow = "Pump_RatedFlowQ";
        public const string PumpMaximumPressure = "Pump_MaxPressure";
        public const string PumpMaximumFluidTemperature = "Pump_MaxFluidTemperature";
        public const string PumpHeadPressure = "Pump_HeadPressureH";
        public const string PumpSpeedControl = "Pump_SpeedControl";
        #endregion


        /// <summary>
        /// These keys share the ECM_ prefix and sit outside any region.
        /// </summary>
        public const string PowerUnit = "ECM_PowerUnit";
        public const string PowerRating = "ECM_PowerRating";
        public const string MotorRatedFrequency = "ECM_RatedFrequency";
        public const string MotorRatedVoltage = "ECM_RatedVoltage";
        public const string MotorRatedCurrent = "ECM_RatedCurrent";
        public const string MotorRatedSpeed = "ECM_RatedSpeed";
        public const string Descriptor = "ECM_Descriptor";

        #region ENTITY PROPERIES
        /// <summary>
        /// These five strings name value types rather than properties, and the constants after them
        /// name property groups.
        /// </summary>
        public const string IdentifierTypeKey = "Identifier";
        public const string DecimalTypeKey = "Decimal";
        public const string StringTypeKey = "String";
        public const string EpochtimeTypeKey = "Epochtime";
        public const string DateTimeTypeKey = "DateTime";
        public const string MotorDetailsPropertyGroup = "MotorDetails";

        public const string MotorNameplateDetailsPropertyGroup = "MotorNameplateDetails";
        public const string MotorGreasingDetailsPropertyGroup = "MotorGreasingDetails";


        #endregion
    }
}
