/*
 * Holds the exact strings that motor type, pump type and pump speed-control values are compared
 * against, so a match must agree in case and spacing, as in "Channel pump".
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Constants.Network
{
    public static class AssetPropertyValueConstants
    {
        public const string MotorTypeSynchronous = "Synchronous";
        public const string MotorTypeInduction = "Induction";

        public const string PumpTypeChannel = "Channel pump";
        public const string PumpTypeVortex = "Vortex pump";

        public const string PumpSpeedControlFixed = "Fixed";
        public const string PumpSpeedControlVariable = "Variable";
    }

}
