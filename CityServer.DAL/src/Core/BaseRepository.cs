using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using CityServer.DAL.Contracts;
using CityServer.DAL.Entity;
using System.Configuration;

namespace CityServer.DAL.Core
{
    public class BaseRepository<TEntity, TType> : IRepository<TEntity, TType> where TEntity : BaseEntity<TType>
    {
        public string connectionstring { get; private set; }

        /// <summary>
        /// constructor
        /// </summary>
        protected BaseRepository()
        {
            connectionstring = ConfigurationManager.AppSettings["ConnectionString"];
            ClientPlatform = Sources.Browser;
        }

        private readonly CityContext _context;

        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>
        /// The context.
        /// </value>
        protected CityContext Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Gets the database set.
        /// </summary>
        /// <value>
        /// The database set.
        /// </value>
        protected IDbSet<TEntity> DbSet
        {
            get { return _context.Set<TEntity>(); }
        }

        /// <summary>
        /// Gets or sets the client platform.
        /// </summary>
        /// <value>
        /// The client platform.
        /// </value>
        protected Sources ClientPlatform { get; private set; }

        /// <summary>
        /// ClientPlatform starts as Browser and stays that way until SetSource is called.
        /// </summary>
        public BaseRepository(CityContext context)
        {
            _context = context;
            ClientPlatform = Sources.Browser;
        }

        /// <summary>
        /// Sets the source.
        /// </summary>
        /// <param name="clientPlatform">The client platform.</param>
        public void SetSource(Sources clientPlatform)
        {
            ClientPlatform = clientPlatform;
        }

        /// <summary>
        /// Asqueryables this instance.
        /// </summary>
        /// <returns></returns>
        public IQueryable<TEntity> AsQueryable()
        {
            return DbSet.AsQueryable();
        }

        /// <summary>
        /// Deletes the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public void Delete(TEntity entity)
        {
            // Only a detached entity is attached, so one already tracked by this context keeps its
            // existing entry.
            if (IsDetached(entity))
                DbSet.Attach(entity);

            // Setting the state to Deleted before Remove means the row is deleted on the next
            // SaveChanges, whether the entity was just attached or was already tracked.
            MarkAsDeleted(entity);
            DbSet.Remove(entity);
        }

        /// <summary>
        /// Deletes the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        public void Delete(TType id)
        {
            // Get throws "DataNotFound" when no row matches, so deleting a missing id throws
            // instead of doing nothing.
            Delete(Get(id));
        }

        /// <summary>
        /// Finds the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public TEntity Find(TType id)
        {
            // SingleOrDefault returns null when nothing matches and throws when more than one row
            // matches the id.
            return DbSet.SingleOrDefault(x => (object)x.id == (object)id);
        }

        /// <summary>
        /// Gets the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public TEntity Get(TType id)
        {
            var entity = Find(id);
            if (entity == null)
            {
                // Callers that need to handle a missing row without an exception should use Find
                // or GetBoth.
                throw new Exception("DataNotFound");
            }
            return entity;
        }
        /// <summary>
        /// Gets the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public TEntity GetBoth(TType id)
        {
            // Unlike Get, this returns null for a missing id instead of throwing.
            return Find(id);
        }


        /// <summary>
        /// Gets all.
        /// </summary>
        /// <returns></returns>
        public List<TEntity> GetAll()
        {
            // Loads every row of the table into memory in one query.
            return DbSet.ToList();
        }

        /// <summary>
        /// Gets all matching the predicate.
        /// </summary>
        /// <returns></returns>
        IQueryable<TEntity> IRepository<TEntity, TType>.GetAllWhere(Expression<Func<TEntity, bool>> predicate)
        {
            // This is an explicit interface implementation, so it can only be called through
            // IRepository. The query is deferred and runs when it is enumerated.
            return DbSet.Where(predicate);
        }

        /// <summary>
        /// Includes the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public IQueryable<TEntity> Include(string path)
        {
            return DbSet.Include(path);
        }

        /// <summary>
        /// Updates the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public TEntity Update(TEntity entity, bool startTrackProperties = false)
        {
            // Attach puts the entity in the Unchanged state. With startTrackProperties true, it is
            // left that way, so only properties changed after this call are saved. Otherwise,
            // every property is written on SaveChanges.
            DbSet.Attach(entity);
            if (!startTrackProperties)
            {
                MarkAsModified(entity);
            }
            return entity;
        }

        /// <summary>
        /// Inserts the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public TEntity Insert(TEntity entity, bool startTrackProperties = false)
        {
            if (!startTrackProperties)
            {
                MarkAsInserted(entity);
            }
            // Add puts the entity, and any untracked entities reachable from it, in the Added
            // state.
            DbSet.Add(entity);
            return entity;
        }

        /// <summary>
        /// Determines whether the specified entity is detached.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        protected bool IsDetached(TEntity entity)
        {
            return (_context.Entry(entity).State == EntityState.Detached);
        }

        protected bool IsNew(TEntity entity)
        {
            return entity.IsNew;
        }

        /// <summary>
        /// Marks as deleted.
        /// </summary>
        /// <param name="entity">The entity.</param>
        protected void MarkAsDeleted(TEntity entity)
        {
            _context.Entry(entity).State = EntityState.Deleted;
        }

        public void MarkAsDetached(TEntity entity)
        {
            Context.Entry(entity).State = EntityState.Detached;
        }
        
        /// <summary>
        /// Marks as modified.
        /// </summary>
        /// <param name="entity">The entity.</param>
        protected void MarkAsModified(TEntity entity)
        {
            _context.Entry(entity).State = EntityState.Modified;
        }
        /// <summary>
        /// Marks as inserted.
        /// </summary>
        /// <param name="entity">The entity.</param>
        protected void MarkAsInserted(TEntity entity)
        {
            _context.Entry(entity).State = EntityState.Added;
        }

        /// <summary>
        /// Sqls the query.
        /// </summary>
        /// <typeparam name="TS"></typeparam>
        /// <param name="sql">The SQL.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        protected IEnumerable<TS> SqlQuery<TS>(string sql, params object[] parameters)
        {
            // Runs when the result is enumerated. The rows are not tracked by the context, so
            // changes to returned objects are not saved. Parameters are either SqlParameter
            // objects or values bound positionally as {0}, {1} and so on.
            return _context.Database.SqlQuery<TS>(sql, parameters);
        }
    }
}
