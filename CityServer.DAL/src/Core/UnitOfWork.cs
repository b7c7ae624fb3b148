/*
 * Groups data access for many entity types around one Entity Framework CityContext, which is
 * either created here or passed in, with database null semantics switched on. On construction
 * every entity type gets a BaseRepository built on that same context, stored in a dictionary keyed
 * by entity type, and each typed property reads its repository back from that dictionary. Work
 * done through any repository or through Context is saved together by Commit, which logs failures
 * and returns -1 instead of throwing. Evict detaches one tracked entity, LoadNavigationProperty
 * loads a reference property, and Dispose disposes the context once.
 */
using CityServer.DAL.Contracts;
using CityServer.DAL.Entity;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using CityServer.BLL.Core;
using System.Linq;

namespace CityServer.DAL.Core
{
    public class UnitOfWork : IUnitOfWork
    {
        public static string NameOrConnectionStringParameter = "nameOrConnectionString";
        public static string SchemaNameParameter = "schemaName";
        /// <summary>
        /// Maps each entity Type to its repository, stored as object. Only TEntity forms the key,
        /// so the key type TType plays no part in lookup.
        /// </summary>
        private readonly IDictionary<Type, object> _repositories;
        /// <summary>
        /// Set by the first real disposal so that later Dispose calls skip disposing the context
        /// again.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// The single context behind every registered repository and behind Commit, Evict and
        /// LoadNavigationProperty.
        /// </summary>
        private readonly CityContext _context;
        
        /// <summary>
        /// Returns the same instance the repositories use, so changes made directly on it are saved
        /// by Commit along with repository changes.
        /// </summary>
        public CityContext Context
        {
            get { return _context; }
        }
        /// <summary>
        /// Creates its own context, which this object then disposes in Dispose.
        /// </summary>
        public UnitOfWork()
        {
            _repositories = new Dictionary<Type, object>();
            _context      = new CityContext();
            // With this setting Entity Framework translates == on nullable columns straight to SQL
            // = without adding IS NULL checks, so two nulls compared in a query do not match.
            _context.Configuration.UseDatabaseNullSemantics = true;            
            // Must run after _context is assigned, because each repository is constructed with it.
            Registers();
        }

        /// <summary>
        /// Uses the caller's context but still changes its null-semantics setting and disposes it
        /// in Dispose, so the caller should not keep using it afterwards. A null argument throws at
        /// the Configuration access below.
        /// </summary>
        public UnitOfWork(CityContext context)
        {
            _repositories = new Dictionary<Type, object>();
            _context      = context;
            _context.Configuration.UseDatabaseNullSemantics = true;
            Registers();
        }

        /// <summary>
        /// The key type given here must match the one the property getters request, because
        /// GetRepository casts to IRepository&lt;TEntity, TType&gt;.
        /// </summary>
        private void Registers()
        {
            this.RegisterRepository<users,int>(new BaseRepository<users,int>(_context));
            this.RegisterRepository<api_sess,int>(new BaseRepository<api_sess,int>(_context));
            this.RegisterRepository<clients,int>(new BaseRepository<clients,int>(_context));
            this.RegisterRepository<not_confirmed_clients,int>(new BaseRepository<not_confirmed_clients,int>(_context));
            this.RegisterRepository<dir_city,int>(new BaseRepository<dir_city,int>(_context));
            this.RegisterRepository<dir_distr,int>(new BaseRepository<dir_distr,int>(_context));
            this.RegisterRepository<dir_street,int>(new BaseRepository<dir_street,int>(_context));
            this.RegisterRepository<dir_street_type,int>(new BaseRepository<dir_street_type,int>(_context));
            this.RegisterRepository<gcc_client_category,int>(new BaseRepository<gcc_client_category,int>(_context));
            this.RegisterRepository<gcc_client_status,int>(new BaseRepository<gcc_client_status,int>(_context));
            // crash_works, contact_center, the chat, alert and most survey types use long keys, so
            // they must always be requested with long.
            this.RegisterRepository<crash_works,long>(new BaseRepository<crash_works,long>(_context));
            this.RegisterRepository<contact_center,long>(new BaseRepository<contact_center, long>(_context));
            this.RegisterRepository<app_config, int>(new BaseRepository<app_config,int>(_context));
            this.RegisterRepository<dir_cc_problem, int>(new BaseRepository<dir_cc_problem,int>(_context));
            this.RegisterRepository<dir_cc_cause, int>(new BaseRepository<dir_cc_cause,int>(_context));
            this.RegisterRepository<chatroom, long>(new BaseRepository<chatroom,long>(_context));
            this.RegisterRepository<chat, long>(new BaseRepository<chat,long>(_context));
            this.RegisterRepository<chatline, long>(new BaseRepository<chatline,long>(_context));
            this.RegisterRepository<cc_photo, int>(new BaseRepository<cc_photo,int>(_context));
            this.RegisterRepository<alert, long>(new BaseRepository<alert,long>(_context));
            this.RegisterRepository<alert_type, int>(new BaseRepository<alert_type,int>(_context));
            this.RegisterRepository<survey_template, long>(new BaseRepository<survey_template,long>(_context));
            this.RegisterRepository<survey_field_type, int>(new BaseRepository<survey_field_type,int>(_context));
            this.RegisterRepository<survey_answer, long>(new BaseRepository<survey_answer,long>(_context));
            this.RegisterRepository<survey_in_use, long>(new BaseRepository<survey_in_use,long>(_context));
            this.RegisterRepository<survey_field, long>(new BaseRepository<survey_field,long>(_context));
            this.RegisterRepository<survey_variant, long>(new BaseRepository<survey_variant,long>(_context));
            this.RegisterRepository<dir_cc_from, int>(new BaseRepository<dir_cc_from,int>(_context));
            this.RegisterRepository<dir_kp, int>(new BaseRepository<dir_kp, int>(_context));
            this.RegisterRepository<dir_treat_type, int>(new BaseRepository<dir_treat_type, int>(_context));
            this.RegisterRepository<gcc_app_source, int>(new BaseRepository<gcc_app_source, int>(_context));
            this.RegisterRepository<gcc_app_type, int>(new BaseRepository<gcc_app_type, int>(_context));
            this.RegisterRepository<cc_score_comment, long>(new BaseRepository<cc_score_comment, long>(_context));
            this.RegisterRepository<dir_page_about, int>(new BaseRepository<dir_page_about, int>(_context));
            this.RegisterRepository<dir_reglament, int>(new BaseRepository<dir_reglament, int>(_context));
            this.RegisterRepository<gcc_app_subject, int>(new BaseRepository<gcc_app_subject, int>(_context));
            this.RegisterRepository<gcc_app_token, int>(new BaseRepository<gcc_app_token, int>(_context));
            this.RegisterRepository<dir_kp_house, int>(new BaseRepository<dir_kp_house, int>(_context));
            this.RegisterRepository<cc_comment, int>(new BaseRepository<cc_comment, int>(_context));
            this.RegisterRepository<config, int>(new BaseRepository<config, int>(_context));
            this.RegisterRepository<dir_cc_object, int>(new BaseRepository<dir_cc_object, int>(_context));
            this.RegisterRepository<dir_cc_object_house, int>(new BaseRepository<dir_cc_object_house, int>(_context));
            this.RegisterRepository<gcc_area, int>(new BaseRepository<gcc_area,int>(_context));
            this.RegisterRepository<information, int>(new BaseRepository<information, int>(_context));
            this.RegisterRepository<kp_rating, int>(new BaseRepository<kp_rating, int>(_context));
            this.RegisterRepository<guest, int>(new BaseRepository<guest, int>(_context));
            this.RegisterRepository<kp_problems, int>(new BaseRepository<kp_problems, int>(_context));
        }

        /// <summary>
        /// Each getter does a dictionary lookup on every call and returns the same repository
        /// instance for the life of this unit of work.
        /// </summary>
        public IRepository<users,int> usersRepository
        {
            get { return this.GetRepository<users,int>(); }
        }
        public IRepository<cc_comment, int> ccommentRepository
        {
            get { return this.GetRepository<cc_comment, int>(); }
        }       
        public IRepository<api_sess,int> apiSessRepository
        {
            get { return this.GetRepository<api_sess,int>(); }
        }
        public IRepository<clients, int> clientsRepository
        {
            get { return this.GetRepository<clients,int>(); }
        }
        public IRepository<not_confirmed_clients,int> not_confirmed_clientsRepository
        {
            get { return this.GetRepository<not_confirmed_clients,int>(); }
        }
        public IRepository<dir_city, int> dir_cityRepository
        {
            get { return this.GetRepository<dir_city,int>(); }
        }
        public IRepository<dir_distr, int> dir_distrRepository
        {
            get { return this.GetRepository<dir_distr,int>(); }
        }
        public IRepository<dir_street, int> dir_streetRepository
        {
            get { return this.GetRepository<dir_street,int>(); }
        }
        public IRepository<dir_street_type, int> dir_street_typeRepository
        {
            get { return this.GetRepository<dir_street_type,int>(); }
        }       
        public IRepository<gcc_client_category, int> gcc_client_categoryRepository
        {
            get { return this.GetRepository<gcc_client_category,int>(); }
        }
        public IRepository<gcc_client_status, int> gcc_client_statusRepository
        {
            get { return this.GetRepository<gcc_client_status,int>(); }
        }
        public IRepository<contact_center, long> contact_centerRepository
        {
            get { return this.GetRepository<contact_center,long>(); }
        }
        public IRepository<crash_works, long> crash_worksRepository
        {
            get { return this.GetRepository<crash_works,long>(); }
        }
        public IRepository<app_config, int> app_configRepository
        {
            get { return this.GetRepository<app_config,int>(); }
        }
        public IRepository<config, int> configRepository
        {
            get { return this.GetRepository<config, int>(); }
        }
        public IRepository<dir_cc_problem, int> dir_cc_problemRepository
        {
            get { return this.GetRepository<dir_cc_problem,int>(); }
        }
        public IRepository<kp_problems, int> kp_problems_repository
        {
            get { return this.GetRepository<kp_problems, int>(); }
        }
        public IRepository<dir_cc_cause, int> dir_cc_causeRepository
        {
            get { return this.GetRepository<dir_cc_cause,int>(); }
        }
        public IRepository<chatroom, long> chatroomRepository
        {
            get { return this.GetRepository<chatroom,long>(); }
        }
        public IRepository<chat, long> chatRepository
        {
            get { return this.GetRepository<chat,long>(); }
        }
        public IRepository<chatline, long> chatlineRepository
        {
            get { return this.GetRepository<chatline,long>(); }
        }
        public IRepository<cc_photo, int> cc_photoRepository
        {
            get { return this.GetRepository<cc_photo,int>(); }
        }
        public IRepository<alert, long> alertRepository
        {
            get { return this.GetRepository<alert,long>(); }
        }
        public IRepository<alert_type, int> alert_typeRepository
        {
            get { return this.GetRepository<alert_type,int>(); }
        }
        public IRepository<survey_template, long> survey_templateRepository
        {
            get { return this.GetRepository<survey_template,long>(); }
        }
        public IRepository<survey_field_type, int> survey_field_typeRepository
        {
            get { return this.GetRepository<survey_field_type,int>(); }
        }
        public IRepository<survey_answer, long> survey_answerRepository
        {
            get { return this.GetRepository<survey_answer,long>(); }
        }
        public IRepository<survey_in_use, long> survey_in_useRepository
        {
            get { return this.GetRepository<survey_in_use,long>(); }
        }
        public IRepository<survey_field, long> survey_fieldRepository
        {
            get { return this.GetRepository<survey_field,long>(); }
        }
        public IRepository<survey_variant, long> survey_variantRepository
        {
            get { return this.GetRepository<survey_variant,long>(); }
        }
              
        public IRepository<dir_kp, int> dir_kpRepository
        {
            get { return this.GetRepository<dir_kp, int>(); }
        }
        public IRepository<dir_cc_from, int> dir_cc_fromRepository
        {
            get { return this.GetRepository<dir_cc_from, int>(); }
        }
        public IRepository<dir_treat_type, int> dir_treat_typeRepository
        {
            get { return this.GetRepository<dir_treat_type, int>(); }
        }
        public IRepository<gcc_app_source, int> gcc_app_sourceRepository
        {
            get { return this.GetRepository<gcc_app_source, int>(); }
        }
        public IRepository<gcc_app_type, int> gcc_app_typeRepository
        {
            get { return this.GetRepository<gcc_app_type, int>(); }
        }
        public IRepository<cc_score_comment, long> cc_score_commentRepository
        {
            get { return this.GetRepository<cc_score_comment, long>(); }
        }
        public IRepository<dir_page_about, int> dir_page_aboutRepository
        {
            get { return this.GetRepository<dir_page_about, int>(); }
        }
        public IRepository<dir_reglament, int> dir_reglamentRepository
        {
            get { return this.GetRepository<dir_reglament, int>(); }
        }
        public IRepository<gcc_app_subject, int> gcc_app_subjectRepository
        {
            get { return this.GetRepository<gcc_app_subject, int>(); }
        }
        public IRepository<gcc_app_token, int> gcc_app_tokenRepository
        {
            get { return this.GetRepository<gcc_app_token, int>(); }
        }
        public IRepository<dir_kp_house, int> dir_kp_houseRepository
        {
            get { return this.GetRepository<dir_kp_house, int>(); }
        }
        public IRepository<dir_cc_object, int> dir_cc_objectRepository
        {
            get { return this.GetRepository<dir_cc_object, int>(); }
        }
        public IRepository<dir_cc_object_house, int> dir_cc_object_houseRepository
        {
            get { return this.GetRepository<dir_cc_object_house, int>(); }
        }
        public IRepository<gcc_area, int> gcc_areaRepository
        {
            get { return this.GetRepository<gcc_area, int>(); }
        }
        public IRepository<information, int> informationRepository
        {
            get { return this.GetRepository<information, int>(); }
        }
        public IRepository<kp_rating, int> kp_ratingRepository
        {
            get { return this.GetRepository<kp_rating, int>(); }
        }
        public IRepository<guest, int> guestRepository
        {
            get { return this.GetRepository<guest, int>(); }
        }

        /// <summary>
        /// Saves all changes tracked by the shared context in one call, returning what SaveChanges
        /// returns, or -1 if it threw. Exceptions are not rethrown, so callers must check for -1 to
        /// detect a failed save.
        /// </summary>
        public int Commit()
        {
            // Stays -1 only when SaveChanges throws, which is how callers can tell a failure apart
            // from a save that wrote nothing.
            int r = -1;
            try
            {
                // Called on CityContext with a refresh option, and its result is passed back
                // unchanged.
                r = _context.SaveChanges(true, RefreshMode.ClientWins);
            }
            catch (Exception e)
            {
                // The exception text is logged first, then the direct inner exception is logged
                // again on its own. Deeper inner exceptions get no separate entry.
                Logger.TraceLogST(e.ToString());
                if (e.InnerException != null) Logger.TraceLogST(e.InnerException.ToString());
            }            
            return r;
        }

        /// <summary>
        /// Public entry point, and it always passes disposing as true. No finalizer is declared
        /// here, so the false path can only be reached from a subclass.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // When disposing is false nothing is released and the disposed flag stays false.
            if (!disposing)
                return;

            // Makes repeated Dispose calls harmless: a second call returns here before touching
            // the context.
            if (_isDisposed)
                return;
            
            DisposeContext();
            _isDisposed = true;
            // Called only on the first disposal, after the context has been released.
            GC.SuppressFinalize(this);
        }

        private void DisposeContext()
        {
            // Skips disposal when no context is held.
            if (_context == null)
                return;            
                _context.Dispose();            
        }

        /// <summary>
        /// Stops the context from tracking one entity, so Commit will no longer save its pending
        /// changes. Tracked entries are first filtered by type. ObjectContext.GetObjectType maps a
        /// dynamic proxy type back to its entity type, so a proxy for users matches TEntity =
        /// users. The remaining entries are then searched for one that Equals the given entity. If
        /// none matches, nothing changes. If more than one matches, SingleOrDefault throws
        /// InvalidOperationException.
        /// </summary>
        public void Evict<TEntity, TType>(TEntity entity)
            where TEntity : BaseEntity<TType>
        {
            var entityEntry = _context.ChangeTracker
                .Entries()
                .Where(x => ObjectContext.GetObjectType(x.Entity.GetType()) == typeof(TEntity))
                .SingleOrDefault(x =>
                {
                    // Checked again after the type filter because the filter compares the
                    // unwrapped type while this cast works on the instance.
                    var existingEntity = x.Entity as TEntity;

                    if (existingEntity == null)
                        return false;

                    // Matching follows whatever Equals TEntity or BaseEntity<TType> provides.
                    // Without an override this is reference equality, so a separate copy with the
                    // same key would not be found.
                    return existingEntity.Equals(entity);
                });

            if (entityEntry != null)
            {
                // Setting Detached removes the entry from the change tracker; the entity object
                // itself is left as it is.
                _context.Entry(entityEntry.Entity).State = EntityState.Detached;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an entity type that was never registered. Throws
        /// InvalidCastException when the key type differs from the registration: crash_works is
        /// registered with long, so GetRepository&lt;crash_works, int&gt;() fails. Being virtual, a
        /// subclass can change how repositories are found.
        /// </summary>
        protected virtual IRepository<TEntity, TType> GetRepository<TEntity, TType>()
            where TEntity : BaseEntity<TType>
        {
            return (IRepository<TEntity, TType>)_repositories[typeof(TEntity)];
        }

        /// <summary>
        /// Loads one single-valued navigation property of the entity from the database through the
        /// shared context. Entry.Reference handles only reference navigations, so a collection
        /// navigation cannot be loaded this way. The entity is expected to be tracked by this
        /// context.
        /// </summary>
        public void LoadNavigationProperty<TEntity, TType, TProperty>(
            TEntity entity,
            System.Linq.Expressions.Expression<Func<TEntity, TProperty>> navigationProperty) 
            where TEntity : BaseEntity<TType>
            where TProperty : class
        {
            _context.Entry(entity).Reference(navigationProperty).Load();
        }

        /// <summary>
        /// Assigning through the indexer means registering the same entity type twice replaces the
        /// earlier repository instead of throwing, as Dictionary.Add would. Being protected, it
        /// lets subclasses add repositories or swap existing ones.
        /// </summary>
        protected void RegisterRepository<TEntity, TType>(IRepository<TEntity, TType> repository)
            where TEntity : BaseEntity<TType>
        {
            _repositories[typeof(TEntity)] = repository;
        }
    }
}
