/*
 * Write operations on the current or a given entity; Use takes a command and returns an
 * ISubmitable for chained calls.
 */
using System.Data;


namespace ZalveRia.Mapper.Base
{
    public interface ISubmitable
    {
        int Create();
        int Create(object entity);

        bool Update();
        bool Update(object entity);

        bool Delete();
        bool Delete(object entity);

        ISubmitable Use(IDbCommand cmd);
    }
}
