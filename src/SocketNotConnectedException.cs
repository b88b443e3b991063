/*
 * Fixed-message exception that WalletHandler catches when the connection is unavailable.
 */
using System;

public class SocketNotConnectedException : Exception
{
    public SocketNotConnectedException() : base("Please ensure that you are connection state is available")
    {
    }
}
