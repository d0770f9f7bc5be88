/*
 * Keeps a static registry from database provider type to SQL parser class. The SQL Server, MySQL
 * and SQL Server CE parsers are registered when the class is first used. GetInstance looks up the
 * current DataProvider's type and builds that parser with the entity data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalveRia.Data.Parser.Base;

namespace ZalveRia.Data.Parser
{
    internal abstract class SqlParserProvider
    {
        private static Dictionary<EDataProviderType, Type> registeredBuilders;

        static SqlParserProvider()
        {
            registeredBuilders = new Dictionary<EDataProviderType, Type>();
            RegistBuilder(EDataProviderType.SqlServer, typeof(SqlServerParser));
            RegistBuilder(EDataProviderType.MySql, typeof(MySqlParser));
            RegistBuilder(EDataProviderType.SqlServerCe, typeof(SqlServerCeParser));
        }

        /// <summary>
        /// Registering a provider type twice throws, so each type maps to exactly one parser class.
        /// </summary>
        protected static void RegistBuilder(EDataProviderType providerType, Type sqlBuilder)
        {
            if (registeredBuilders.Keys.Contains(providerType))
            {
                throw new Exception("数据库类型" + providerType + "已注册过Sql语法解析器，无法重复注册。");
            }
            else
            {
                registeredBuilders.Add(providerType, sqlBuilder);
            }
        }

        /// <summary>
        /// Throws when the current provider type has no parser. The "as" cast yields null if the
        /// registered type is not a SqlParserBase.
        /// </summary>
        internal static SqlParserBase GetInstance(ISqlParserData sqlParserData)
        {
            EDataProviderType providerType = DataProvider.GetInstance().ProviderType;
            if (!registeredBuilders.Keys.Contains(providerType))
            {
                throw new Exception("数据库类型" + providerType + "尚未注册Sql语法解析器。");
            }
            else
            {
                return Activator.CreateInstance(registeredBuilders[providerType], new object[] { sqlParserData }) as SqlParserBase;
            }
        }
    }
}
