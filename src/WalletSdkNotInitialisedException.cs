/*
 * Fixed-message exception that WalletHandler catches when the SDK is not yet initialised.
 */
using System;

public class WalletSdkNotInitialisedException : Exception
{
    public WalletSdkNotInitialisedException() : base("Please call initialize function before calling any other function of sdk")
    {
    }
}
