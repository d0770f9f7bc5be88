/*
 * Carries one database command: its IDbCommand, command type, SQL text or procedure name, and
 * parameter values. SqlParserBase fills CommandText and Parameters from templates that
 * provider-specific parsers return.
 */
using System;
using System.Data;

namespace ZalveRia.Data
{
    /// <summary>
    /// 可提供操作数据的命令及参数
    /// </summary>
    public struct DataQuery
    {
        /// <summary>
        /// 数据命令对象及参数
        /// </summary>
        public IDbCommand Command;

        /// <summary>
        /// Left at its default (0) until set or first read.
        /// </summary>
        private CommandType commandType;
        /// <summary>
        /// 命令的类型
        /// </summary>
        public CommandType CommandType
        {
            get
            {
                // Zero is not a defined CommandType value, so an unset type reads as Text. The
                // getter writes the field, which changes only this copy of the struct.
                if (this.commandType == default(CommandType))
                {
                    this.commandType = CommandType.Text;
                }
                return this.commandType;
            }
            set
            {
                this.commandType = value;
            }
        }

        /// <summary>
        /// 命令的 sql 语法或者存储过程名
        /// </summary>
        public String CommandText { get; set; }

        /// <summary>
        /// 命令要执行的参数集合
        /// </summary>
        public Object[] Parameters { get; set; }
    }
}
