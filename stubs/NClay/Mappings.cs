// Stand-in for NClay's mapping types (NClay.Data.Mappings), written only from the calls of
// NClay.Model and the NClay benchmark programs: table and column attributes, table
// descriptors with inner joins, and typed fields that make query expressions.
using System;
using System.Collections.Generic;
using NClay.Data.Expressions;

namespace NClay.Data.Mappings
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableMapperAttribute : Attribute
    {
        public TableMapperAttribute(string name) { this.Name = name; }
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public ColumnAttribute(string name) { this.Name = name; }
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : ColumnAttribute
    {
        public PrimaryKeyAttribute(string name) : base(name) { }
    }

    /// <summary>
    /// A class that is a view is read from the joins that GetTable gives.
    /// </summary>
    public interface IView
    {
        Table GetTable();
    }

    public class Table
    {
        private List<string> joins = new List<string>();

        public Table(string name) { this.Name = name; }

        public string Name { get; private set; }

        /// <summary>
        /// This table, its joins, then an inner join of table on leftField = rightField; the
        /// shared descriptors themselves are left unchanged.
        /// </summary>
        public Table INNER(Table table, FieldBase leftField, FieldBase rightField)
        {
            Table joined = new Table(this.Name);
            joined.joins.AddRange(this.joins);
            joined.joins.Add(" inner join " + table.Name + " on " + leftField.FullName + "=" + rightField.FullName);
            return joined;
        }

        public static Table operator &(Table left, Table right)
        {
            Table joined = new Table(left.Name);
            joined.joins.AddRange(left.joins);
            joined.joins.AddRange(right.joins);
            return joined;
        }

        internal string FromText { get { return this.Name + string.Concat(this.joins); } }
    }

    public abstract class FieldBase
    {
        protected FieldBase(string name, Table table)
        {
            this.Name = name;
            this.Table = table;
        }

        public string Name { get; private set; }
        public Table Table { get; private set; }

        internal string FullName { get { return this.Table.Name + "." + this.Name; } }

        public static Expression operator ==(FieldBase field, object value)
        {
            return new Expression(p => { p.Add(value); return field.FullName + "=@p" + (p.Count - 1); });
        }

        public static Expression operator !=(FieldBase field, object value)
        {
            return new Expression(p => { p.Add(value); return field.FullName + "<>@p" + (p.Count - 1); });
        }

        public Expression IsNotNull
        {
            get { return new Expression(p => this.FullName + " is not null"); }
        }

        public ObjectField ToObjectField()
        {
            return new ObjectField(this.Name, this.Table);
        }
    }

    public class ObjectField : FieldBase
    {
        public ObjectField(string name, Table table) : base(name, table) { }

        /// <summary>
        /// This field in (select field from table where expression).
        /// </summary>
        public Expression In(Table table, ObjectField field, Expression expression)
        {
            return new Expression(p => this.FullName + " in (select " + field.FullName + " from " + table.FromText + " where " + expression.Render(p) + ")");
        }
    }

    public class GuidField : FieldBase { public GuidField(string name, Table table) : base(name, table) { } }
    public class StringField : FieldBase { public StringField(string name, Table table) : base(name, table) { } }
    public class BooleanField : FieldBase { public BooleanField(string name, Table table) : base(name, table) { } }
    public class NumberField : FieldBase { public NumberField(string name, Table table) : base(name, table) { } }
    public class DateTimeField : FieldBase { public DateTimeField(string name, Table table) : base(name, table) { } }
}
