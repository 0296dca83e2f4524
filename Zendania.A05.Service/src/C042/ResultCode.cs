/*
 * Outcome codes: Success, Failed and Abort take 0–2, and authentication failures start at 50.
 */
namespace Zendania.A05.Service.C042
{
    public enum ResultCode
    {
        Success,
        Failed,
        Abort,
        AuthenticationFailed = 50,
        /// <summary>
        /// Implicitly 51; AuthenticationFailedProduct follows as 52.
        /// </summary>
        AuthenticationFailedSenderPassword,
        AuthenticationFailedProduct,
        ConnectionFailed = 60
    }
}
