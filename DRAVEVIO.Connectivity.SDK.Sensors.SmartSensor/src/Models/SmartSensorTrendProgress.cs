namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     <para>Smart sensor processed trend progress</para>
    /// </summary>
    public class SmartSensorTrendProgress
    {
        /// <summary>
        ///     <para>Gets the current trend index. Will start at 0.</para>
        /// </summary>
        public int Current { get; internal set; }

        /// <summary>
        ///     <para>Gets the total amount of trends that will be sent.</para>
        /// </summary>
        public int Total { get; internal set; }

        /// <summary>
        ///     <para>Gets the current trend data.</para>
        /// </summary>
        public SmartSensorTrend Trend { get; internal set; }
    }
}
