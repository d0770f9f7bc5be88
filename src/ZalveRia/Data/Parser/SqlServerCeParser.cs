using ZalveRia.Data.Parser.Base;

namespace ZalveRia.Data.Parser
{
    /// <summary>
    /// Microsoft SQL Server Compact 的 Sql 语法解析器：与 SQL Server 相同，
    /// 只是每个命令只能执行一条语句，新标识值由 GO 之后的第二批取得
    /// </summary>
    internal class SqlServerCeParser : SqlServerParser
    {
        public SqlServerCeParser(ISqlParserData sqlParserData) : base(sqlParserData) { }

        protected override DataQuery GetInsertCondition()
        {
            return new DataQuery { CommandText = "insert into {0} ({1}) values ({2})\nGO\nselect @@IDENTITY" };
        }
    }
}
