/// <summary>
/// UI层自定义消息类
/// </summary>
public static class UIEventType
{
    /// <summary>
    /// The key string matches the field name, so listeners compare by this value.
    /// </summary>
    public static string U2U_MailPageEvent = "U2U_MailPageEvent";
}
