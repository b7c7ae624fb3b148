/*
 * Declares a generic repository contract for entities derived from BaseEntity with key type TType:
 * lookup by key, filtered and path-included queries, insert, update, delete and detaching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using CityServer.DAL.Entity;

namespace CityServer.DAL.Contracts
{
    /// <summary>
    /// TType is marked contravariant with "in", which the compiler allows because it is used only
    /// as a parameter type.
    /// </summary>
    public interface IRepository<TEntity, in TType> where TEntity: BaseEntity<TType>
    {
        IQueryable<TEntity> AsQueryable();

        void Delete(TEntity entity);

        void Delete(TType id);

        TEntity Find(TType id);

        TEntity Get(TType id);
        
        TEntity GetBoth(TType id);

        List<TEntity> GetAll();
        IQueryable<TEntity> GetAllWhere(Expression<Func<TEntity, bool>> predicate);

        IQueryable<TEntity> Include(string path);
        
        TEntity Update(TEntity entity, bool startTrackProperties = false);

        TEntity Insert(TEntity entity, bool startTrackProperties = false);

        void MarkAsDetached(TEntity entity);
    }
}
