namespace IxmeLix
{
    /// <summary>
    /// The test list filter, in the order of the combo's items.
    /// </summary>
    public enum TestControlMode
    {
        All,
        ServerControlled,
        ToolControlled,
    }
}
