/*
 * Exception with a fixed message telling callers to run the SDK's Init method first.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Exceptions
{
    public class SdkMustBeInitializedException : Exception
    {
	    public SdkMustBeInitializedException() : base("ConnectivitySdk.Init() method must be called")
	    {
			
	    }
    }
}
