/*
 * Exception that carries any error object. Its text is that object's text, or the type name when
 * the object is null.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Exceptions
{
  public  class SensorErrorException : Exception
    {
		public SensorErrorException(object error)
		{
			Error = error;
		}

		public object Error { get; }

		public override string ToString() => Error?.ToString() ?? nameof(SensorErrorException);


    }
}
