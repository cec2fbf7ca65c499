/*
 * Character limits for user-entered asset, serial number, plant, bearing, pump model and
 * activation code fields, exposed as static readonly ints.
 */
namespace DRAVEVIO.SmartSensor.Logic.Constants
{
	public static class InputConstraintConstants
	{
		public static readonly int AssetNameMaxLength = 40;
		public static readonly int SerialNumberMaxLength = 20;
		public static readonly int PlantNameMaxLength = 50;
		public static readonly int ActivationCodeLength = 39;
		public static readonly int BearingNominalSpeedMaxLenght = 5;
		public static readonly int BearingPartNumberMaxLenght = 32;
		public static readonly int PumpModelMaxLenght = 20;
	}
}
