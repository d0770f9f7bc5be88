/*
 * Names five database engines as enum values numbered zero to four.
 */
namespace ZalveRia.Data
{
    /// <summary>
    /// 数据库提供器类型枚举。
    /// </summary>
    public enum EProviderType
    {
        /// <summary>
        /// Declared first, so it is zero and the default value.
        /// </summary>
        SqlServer,
        SqlServerCe,
        MySql,
        Oracle,
        SQLite
    }
}
