namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// Container for <see cref="SmartSensorProcessor{T}"/> command errors. Please take note that these error codes
    /// might not match the ones from the standard SmartSensor Service command errors.
    /// </summary>
    public enum CommandErrorType
    {
        /// <summary>
        /// This error code signifies that the subcommand (second byte from any incoming command) received from the smart sensor does not
        /// match the list of known sub-commands.
        /// </summary>
        CommandMismatch,

        /// <summary>
        /// This error code signifies that the communication timed out.
        /// </summary>
        Timeout,

        /// <summary>
        /// This error code signifies a hardware error.
        /// </summary>
        Hardware,

        /// <summary>
        /// This error code signified a faulty password input from the user.
        /// </summary>
        Auth,

        /// <summary>
        /// This error code signigies a read, write, or authentication attempt while the sensor state is in Low Voltage Disconnect(LVDAU).
        /// </summary>
        Lvdau,

        /// <summary>
        /// This error code signifies that the sensor error occurred.
        /// </summary>
        Otau,

        /// <summary>
        /// This error code signifies that the sensor state is maintenance mode.
        /// </summary>
        Maintenance,

        /// <summary>
        /// This error code signifies an error without a more specific type, such as a checksum mismatch.
        /// </summary>
        Generic,

        /// <summary>
        /// This error code signifies that the data exchange with the sensor broke off or went out of order.
        /// </summary>
        CommunicationError,

        /// <summary>
        /// This error code signifies that a command could not be completed.
        /// </summary>
        CommandFailed
    }
}
