/// <summary>
/// Holds the error strings that the wallet delegate compares against; SESSION_EXPIRED triggers a
/// logout.
/// </summary>
public class ErrorCodes
{
    public static string SESSION_EXPIRED = "sessionExpired";
}
