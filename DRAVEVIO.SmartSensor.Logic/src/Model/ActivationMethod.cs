namespace DRAVEVIO.SmartSensor.Logic.Model
{
    /// <summary>
    /// Should determind the behavior of high powered sensors
    /// </summary>
    public enum ActivationMethod
    {
        /// <summary>
        /// Sensor is activated on shake and a red light is visible
        /// </summary>
        Vibration,

        /// <summary>
        /// Sensor is activated on flip and no red LED is visible
        /// </summary>
        ManualFlip,

        /// <summary>
        /// Sensor is activated on shake, red LED is visible for 20 sec., after that if sensor is not placed stiff sensor is activated
        /// </summary>
        VibrationAndFlip,

        /// <summary>
        /// Sensor is activated on flip, red LED is visible for 20 sec., after that shake is needed once
        /// </summary>
        FlipAndVibration,

        //None means that the sensor can not be activated by clients 
        None,
    }

    /// <summary>
    /// Should determine the flags used in sensor update operation
    /// </summary>
    public enum FirmwareUpdateClearFlag
    {
        /// <summary>
        /// Values start at 1, so the default value 0 names no flag.
        /// </summary>
        TrendData = 1,
        CumulativeData = 2,
        TagConfig = 3,
        NameplateData = 4,
        FlashData = 5,
        Time = 6,
    }
}
