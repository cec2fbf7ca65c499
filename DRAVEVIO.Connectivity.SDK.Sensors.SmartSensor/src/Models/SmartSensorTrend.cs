namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     <para>Smart Sensor trend data.</para>
    /// </summary>
    public class SmartSensorTrend
    {
        /// <summary>
        ///     <para>Gets or sets crc.</para>
        /// </summary>
        public ushort Crc { get; set; }

        /// <summary>
        ///     <para>Gets or sets crc copy.</para>
        /// </summary>
        public ushort CrcCopy { get; set; }

        /// <summary>
        ///     <para>Gets or sets broken rotor.</para>
        /// </summary>
        public ushort BrokenRotor { get; set; }

        /// <summary>
        ///     <para>Gets or sets trend timestamp in seconds since unix epoch.</para>
        /// </summary>
        public long TimestampSeconds { get; set; }

        /// <summary>
        ///     <para>Gets or sets eccentricity.</para>
        /// </summary>
        public ushort Eccentricity { get; set; }

        /// <summary>
        ///     <para>Gets or sets current line frequency.</para>
        /// </summary>
        public float LineFrequency { get; set; }

        /// <summary>
        ///     <para>Gets or sets running speed.</para>
        /// </summary>
        public float RunningSpeed { get; set; }

        /// <summary>
        ///     <para>Gets or sets a value indicating whether speed closenes.</para>
        /// </summary>
        public bool SpeedCloseness { get; set; }

        /// <summary>
        ///     <para>Gets or sets speed quality.</para>
        /// </summary>
        public byte SpeedQuality { get; set; }

        /// <summary>
        ///     <para>Gets or sets a value indicating whether speed direction.</para>
        /// </summary>
        public bool SpeedDirection { get; set; }

        /// <summary>
        ///     <para>Gets or sets skin temperature.</para>
        /// </summary>
        public float SkinTemperature { get; set; }

        /// <summary>
        ///     <para>Gets or sets acceleration x.</para>
        /// </summary>
        public float AccelerationX { get; set; }

        /// <summary>
        ///     <para>Gets or sets acceleration y.</para>
        /// </summary>
        public float AccelerationY { get; set; }

        /// <summary>
        ///     <para>Gets or sets acceleration z.</para>
        /// </summary>
        public float AccelerationZ { get; set; }

        /// <summary>
        ///     <para>Gets or sets current x.</para>
        /// </summary>
        public byte CurrentX { get; set; }

        /// <summary>
        ///     <para>Gets or sets current y.</para>
        /// </summary>
        public byte CurrentY { get; set; }

        /// <summary>
        ///     <para>Gets or sets current z.</para>
        /// </summary>
        public byte CurrentZ { get; set; }

        /// <summary>
        ///     <para>Gets or sets health.</para>
        /// </summary>
        public short Health { get; set; }

        /// <summary>
        ///     <para>Gets or sets operating slip.</para>
        /// </summary>
        public float OperatingSlip { get; set; }

        /// <summary>
        ///     <para>Gets or sets input power.</para>
        /// </summary>
        public float InputPower { get; set; }

        /// <summary>
        ///     <para>Gets or sets overload.</para>
        /// </summary>
        public float Overload { get; set; }  

        /// <summary>
        ///     <para>Gets or sets time index header.</para>
        /// </summary> 
        public int[] TimeIndexData { get; set; }

        /// <summary>
        ///     <para>Gets or sets KPI harmonics X1.</para>
        /// </summary>
        public byte KPIHarmonicsX1 { get; set; }

        /// <summary>
        ///     <para>Gets or sets KPI harmonics X2.</para>
        /// </summary>
        public byte KPIHarmonicsX2 { get; set; }

        /// <summary>
        ///     <para>Gets or sets KPI harmonics X3.</para>
        /// </summary>
        public byte KPIHarmonicsX3 { get; set; }

        /// <summary>
        ///     <para>Gets or sets KPI harmonics X4.</para>
        /// </summary>
        public byte KPIHarmonicsX4 { get; set; }

        /// <summary>
        ///     <para>Gets or sets KPI harmonics X5.</para>
        /// </summary>
        public byte KPIHarmonicsX5 { get; set; }

        /// <summary>
        ///     <para>Gets or sets KPI harmonics Y1.</para>
        /// </summary>
        public byte KPIHarmonicsY1 { get; set; }

        /// <summary>
        ///     <para>Gets or sets KPI harmonics Y2.</para>
        /// </summary>
        public byte KPIHarmonicsY2 { get; set; }

        /// <summary>
        ///     <para>Gets or sets KPI harmonics Y3.</para>
        /// </summary>
        public byte KPIHarmonicsY3 { get; set; }

        /// <summary>
        ///     <para>Gets or sets KPI harmonics Y4.</para>
        /// </summary>
        public byte KPIHarmonicsY4 { get; set; }

        /// <summary>
        ///     <para>Gets or sets KPI harmonics Y5.</para>
        /// </summary>
        public byte KPIHarmonicsY5 { get; set; }

        /// <summary>
        ///     <para>Gets or sets KPI harmonics Z1.</para>
        /// </summary>
        public byte KPIHarmonicsZ1 { get; set; }

        /// <summary>
        ///     <para>Gets or sets KPI harmonics Z2.</para>
        /// </summary>
        public byte KPIHarmonicsZ2 { get; set; }

        /// <summary>
        ///     <para>Gets or sets KPI harmonics Z3.</para>
        /// </summary>
        public byte KPIHarmonicsZ3 { get; set; }

        /// <summary>
        ///     <para>Gets or sets KPI harmonics Z4.</para>
        /// </summary>
        public byte KPIHarmonicsZ4 { get; set; }

        /// <summary>
        ///     <para>Gets or sets KPI harmonics Z5.</para>
        /// </summary>
        public byte KPIHarmonicsZ5 { get; set; }

        /// <summary>
        ///     <para>Gets or sets amplitude Fs.</para>
        /// </summary>
        public ushort AmplitudeFs { get; set; }


        /// <summary>
        ///     <para>Gets or sets a value indicating whether HasExtendedKPI.</para>
        /// </summary>
        public bool HasExtendedKPI { get; set; }
    }
}
