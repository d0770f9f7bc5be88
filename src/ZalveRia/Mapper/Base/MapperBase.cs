/*
 * Maps entity type T to its table. It holds the entity, resolves the field definitions from
 * EntityDefinitionMap, and binds a SQL parser to itself so that generated commands read the
 * current entity through ISqlParserData. Create, Update and Delete get a command from the parser,
 * point it at a caller's IDbCommand when one is set, and run it through DataProvider. Use returns
 * a clone that carries such a command, and Clone rebinds the parser to the clone.
 */
using System;
using System.Data;
using System.Linq;

using ZalveRia.Utils;
using ZalveRia.Data;
using ZalveRia.Data.Util;
using ZalveRia.Data.Parser;
using ZalveRia.Data.Parser.Base;
using ZalveRia.Aspect.Definition;

namespace ZalveRia.Mapper.Base
{
    /// <summary>
    /// 简单对象映射器抽象类（实现ORM映射器）
    /// </summary>
    /// <remarks>用于简单模式下进行对象与关系数据表之间的映射</remarks>
    public abstract class MapperBase<T> : ISqlParserData, IMapper, ISubmitable, ICloneable<MapperBase<T>>, ICloneable where T : new()
    {

        /// <summary>
        /// SQL解析器
        /// </summary>
        internal SqlParserBase mapperCommand;

        internal MapperBase()
            : this(default(T), null)
        {

        }

        /// <summary>
        /// Entity may be default(T); the getter creates one when it is read. The parser is obtained
        /// after Entity and EntityDefinition are set, and it is given this instance as its data.
        /// </summary>
        internal MapperBase(T targetEntity, IEntityDefinitionRule definitionRule)
        {
            Entity = targetEntity;

            EntityDefinition = EntityDefinitionMap.GetEntityDefinition<T>(definitionRule);

            this.mapperCommand = SqlParserProvider.GetInstance(this);
        }

        object ISqlParserData.Entity => Entity;

        EntityDefinition ISqlParserData.EntityDefinition => EntityDefinition;

        internal EntityDefinition EntityDefinition { get; set; }

        /// <summary>
        /// 映射对象实体
        /// </summary>
        public T Entity
        {
            get
            {
                // Creates a T on the first read when none is stored, so the indexer and the parser
                // have an object to work on.
                if (this.entity == null)
                {
                    this.entity = new T();
                }
                return this.entity;
            }
            protected set
            {
                this.entity = value;
            }
        }

        private T entity;

        /// <summary>
        /// 获取指定映射对象实体的对象信息
        /// </summary>
        public EntityInfo EntityInfo => EntityDefinition.EntityInfo;

        /// <summary>
        /// 获取指定映射对象实体的字段列表信息(顺序集合)
        /// </summary>
        public ReadonlyOrderedDictionary<EntityFieldInfo> EntityFieldInfos => EntityDefinition.EntityFieldInfos;

        /// <summary>
        /// 获取或设置指定映射对象实体的属性值
        /// </summary>
        /// <param name="fieldName">属性名</param>
        public object this[string fieldName]
        {
            // Finds the property's field info by name and reads the value from Entity, which
            // creates the entity if none exists.
            get
            {
                var field = this.EntityFieldInfos[fieldName];
                return field.GetValue(this.Entity);
            }
            set
            {
                var field = this.EntityFieldInfos[fieldName];
                field.SetValue(this.Entity, value);
            }
        }

        /// <summary>
        /// Null on mappers built by the constructors. Use sets it on the clone it returns, and
        /// Create, Update and Delete then attach it to the generated command.
        /// </summary>
        protected IDbCommand cmd = null;

        /// <summary>
        /// 创建当前映射对象实体
        /// </summary>
        /// <returns>返回新记录的自增标识值，无法获取时返回：-1</returns>
        public virtual int Create()
        {
            var cmdCreate = this.mapperCommand.GetInsertCommand();
            if (cmd != null)
            {
                cmdCreate.Command = cmd;
            }
            return UpdateIdentity(DataProvider.GetInstance().ExecuteScalar(cmdCreate));
        }

        /// <summary>
        /// 更新当前映射对象实体
        /// </summary>
        /// <returns>如果成功更新，则返回：true，否则返回：false</returns>
        public virtual bool Update()
        {
            var cmdUpdate = this.mapperCommand.GetUpdateCommand();
            if (cmd != null)
            {
                cmdUpdate.Command = cmd;
            }
            return DataProvider.GetInstance().ExecuteNonQuery(cmdUpdate) > 0;
        }

        /// <summary>
        /// 删除当前映射对象实体
        /// </summary>
        /// <returns>如果成功删除，则返回：true，否则返回：false</returns>
        public virtual bool Delete()
        {
            var cmdDelete = this.mapperCommand.GetDeleteCommand();
            if (cmd != null)
            {
                cmdDelete.Command = cmd;
            }
            return DataProvider.GetInstance().ExecuteNonQuery(cmdDelete) > 0;
        }

        /// <summary>
        /// 创建当前映射对象实体
        /// </summary>
        /// <param name="entity">映射实体</param>
        /// <returns>返回新记录的自增标识值，无法获取时返回：-1</returns>
        public virtual int Create(object entity)
        {
            // Writes the field directly. An argument of another type throws InvalidCastException.
            this.entity = (T)entity;
            return Create();
        }

        /// <summary>
        /// 更新当前映射对象实体
        /// </summary>
        /// <param name="entity">映射实体</param>
        /// <returns>如果成功更新，则返回：true，否则返回：false</returns>
        public virtual bool Update(object entity)
        {
            this.entity = (T)entity;
            return Update();
        }

        /// <summary>
        /// 删除当前映射对象实体
        /// </summary>
        /// <param name="entity">映射实体</param>
        /// <returns>如果成功删除，则返回：true，否则返回：false</returns>
        public virtual bool Delete(object entity)
        {
            this.entity = (T)entity;
            return Delete();
        }

        /// <summary>
        /// 在事务中使用
        /// </summary>
        /// <param name="cmd">参数化SQL对象</param>
        public virtual ISubmitable Use(IDbCommand cmd)
        {
            // The original keeps its own command and only the clone runs on the given one.
            // MemberwiseClone copies references, so both mappers share one entity object.
            var me = this.Clone();
            me.cmd = cmd;
            return me;
        }

        protected int UpdateIdentity(object newID)
        {
            // Example: ExecuteScalar returns 42 and the first identity field is Id, so Entity.Id
            // becomes 42 and 42 is returned. A null or DBNull result, or a type with no identity
            // field, gives -1. The text must parse as an int, or int.Parse throws.
            var idFields = EntityFieldInfos.Where(d => d.Value.IsIdentityField == true);
            if (newID != null && newID != DBNull.Value && idFields.Count() > 0)
            {
                this[idFields.First().Key] = int.Parse(newID.ToString());
                return int.Parse(newID.ToString());
            }
            return -1;
        }


        public MapperBase<T> Clone()
        {
            // The parser is replaced because the copied one holds the original instance and would
            // read that instance's state.
            var item = MemberwiseClone() as MapperBase<T>;
            item.mapperCommand = SqlParserProvider.GetInstance(item);
            return item;
        }

        object ICloneable.Clone() => this.Clone();
    }
}
