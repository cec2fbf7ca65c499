namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// Bytes the host sends to the sensor: a header byte (command &lt;&lt; 5 | subcommand), or the id
    /// of a processed LVDAU frame.
    /// </summary>
    internal enum Command : byte
    {
        REQ_CUM_AN_DATA = 0x01,
        StartHighSpeed = 0x21,
        Write_Nameplate = 0x23,
        Stop = 0x24,
        WriteFirmware_Start = 0x41,
        WriteFirmware_NextData = 0x44,
        WriteFirmware_Verify = 0x45,
        WriteFirmware_Update = 0x46,
        VerifyAlgorithmId = 0x61,
        AuthVerifyPassword = 0x62,
        GenerateAlgorithmId = 0x63,
        AuthChangePassword = 0x65,
        Factory = 0x82,
        FlightMode = 0x83,
        StartSelftest = 0x84,
        SetTimezone = 0x85,
        Write_SpeedMagRMS = 0x89,
        Write_SpeedSync = 0x8A
    }
}
