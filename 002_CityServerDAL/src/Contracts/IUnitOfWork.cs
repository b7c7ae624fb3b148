using System;
using System.Linq.Expressions;
using CityServer.DAL.Entity;

namespace CityServer.DAL.Contracts
{
    /// <summary>
    /// Changes from repositories are saved together by Commit, which returns an int count.
    /// </summary>
    public interface IUnitOfWork : IDisposable
    {
        int Commit();
        /// <summary>
        /// Evict and LoadNavigationProperty need TType stated explicitly, since it cannot be
        /// inferred from the entity argument.
        /// </summary>
        void Evict<TEntity, TType>(TEntity entity) where TEntity : BaseEntity<TType>;

        void LoadNavigationProperty<TEntity, TType, TProperty>(
            TEntity entity, Expression<Func<TEntity, TProperty>> navigationProperty)
            where TEntity : BaseEntity<TType>
            where TProperty : class;
    }
}
