namespace Ideas.Enum
{
    /// <summary>
    /// DB_TOPIC_MANAGE 的 Action 代码
    /// </summary>
    public enum Topic_Action
    {
        删除 = 0,
        举报 = 1
    }
}
