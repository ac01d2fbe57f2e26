/*
 * Holds two byte message-type constants, and both are set to 0.
 */
namespace PRINELIN.Common
{
    /// <summary>
    /// BasePage.ShowMessage的提示类型
    /// </summary>
    public static class MessageType
    {
        public const byte info = 0;
        public const byte 错误 = 0;
    }
}
