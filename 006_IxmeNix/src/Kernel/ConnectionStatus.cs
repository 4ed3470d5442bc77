/*
 * Outcomes of a connection check as returned by GetConnectionStatus: Success or one of several
 * network, certificate or server failures.
 */
namespace IxmeNix.Kernel
{
    public enum ConnectionStatus
    {
        Success,
        CannotConnectNetwork,
        CannotConnectServer,
        CertificateIsInvalid,
        CertificateIsInvalidBecauseTime,
        NotFound,
        Offline,
        CannotResolveServerAddress,
        ConnectSelfServerTimeout
    }
}
