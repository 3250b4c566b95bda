namespace Common
{
    /// <summary>
    /// Where a users database lies.
    /// </summary>
    public class DBSettings
    {
        public DBType DbType { get; set; }
        public string ConnectionString { get; set; }
    }
}
