/*
 * Marker attribute that the Xamarin linker recognizes by its name; the API interfaces set
 * AllMembers so that every member Refit needs survives linking.
 */
using System;

namespace RefitInternalGenerated
{
	[AttributeUsage (
		AttributeTargets.Class |
		AttributeTargets.Constructor |
		AttributeTargets.Delegate |
		AttributeTargets.Enum |
		AttributeTargets.Event |
		AttributeTargets.Field |
		AttributeTargets.Interface |
		AttributeTargets.Method |
		AttributeTargets.Property |
		AttributeTargets.Struct)]
	internal sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers;
		public bool Conditional;
	}
}
