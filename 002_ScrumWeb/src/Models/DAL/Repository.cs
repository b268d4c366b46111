namespace Scrum.Web.Models.DAL
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// Generic repository over a single DbContext that it owns and disposes; every entity type
    /// shares that context, so tracked changes from all operations are saved together.
    /// </summary>
    public class Repository : IRepository, IDisposable
    {
        #region Instance Variable

        private readonly DbContext _context;
        private readonly Boolean _autoCommit;

        #endregion Instance Variable

        #region Instance Constructor

        /// <summary>
        /// The public constructor always builds a new ScrumEntities with auto-commit on, so each
        /// Add is written to the database immediately.
        /// </summary>
        public Repository()
            : this(new ScrumEntities())
        {

        }

        /// <summary>
        /// A null context is rejected here, so the null checks in Dispose and SaveChangesContext
        /// never take their null branch for any instance built through these constructors.
        /// </summary>
        private Repository(DbContext context, Boolean autoCommit = true)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            this._context = context;
            this._autoCommit = autoCommit;
        }

        #endregion Instance Constructor

        #region Instance Method

        #region Repository Implement

        /// <summary>
        /// Insert a new instance to database and save changes into database at once
        /// in case of Unit of Work is not implemented
        /// </summary>
        /// <typeparam name="TModel">
        /// TModel indicates which type will be represented as a database table 
        /// </typeparam>
        /// <param name="instance">
        /// Data instance which prepared to insert
        /// </param>
        public void Add<TModel>(TModel instance) where TModel : class, IEntity
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            // Only the insert is tracked at this point; when auto-commit is off, nothing reaches
            // the database until SaveChanges is called.
            this._context.Set<TModel>().Add(instance);

            // With auto-commit on, this saves every pending change in the context, including
            // earlier deletes, not only this insert.
            SaveChangesWhenAutoCommit();
        }


        /// <summary>
        /// Insert a collection of instances into database and save changes into database at once
        /// in case of Unit of Work is not implemented
        /// </summary>
        /// <typeparam name="TModel">
        /// TModel indicates which type will be represented as a database table 
        /// </typeparam>
        /// <param name="instances">
        /// Data collection which prepared to insert
        /// </param>
        public void Add<TModel>(IEnumerable<TModel> instances) where TModel : class, IEntity
        {
            if (instances == null)
            {
                throw new ArgumentNullException("instances");
            }

            // Each element goes through the single Add, so with auto-commit on this saves once per
            // element; a null element throws partway through, and the earlier elements stay saved.
            foreach (TModel instance in instances)
            {
                this.Add(instance);
            }
        }

        /// <summary>
        /// Getting All Entities includes lazy loading chains behind it
        /// </summary>
        /// <typeparam name="TModel">
        /// TModel indicates which type will be represented as a database table 
        /// on current architecture
        /// </typeparam>
        /// <returns> 
        /// The proxy instances of entiteis
        /// </returns>
        public IQueryable<TModel> All<TModel>() where TModel : class, IEntity
        {
            // Builds the expression x => true so that All reuses Query and returns a composable
            // query over the whole set.
            var parameter = Expression.Parameter(typeof(TModel), "x");

            var lambda = Expression.Lambda<Func<TModel, Boolean>>(Expression.Constant(true, typeof(Boolean)), parameter);

            return this.Query(lambda);
        }

        /// <summary>
        /// Mark the instance found by the primary Key as deleted
        /// </summary>
        /// <typeparam name="TModel">
        /// TModel indicates which type will be represented as a database table 
        /// </typeparam>
        /// <param name="key">
        /// The primary key of entity
        /// </param>
        public void Delete<TModel>(object key) where TModel : class, IEntity
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            // Find returns null when no entity has this key, and the null check in
            // Delete(instance) then throws ArgumentNullException for "instance", not for "key".
            var instance = this.Single<TModel>(key);

            // Deletes are never saved automatically, even with auto-commit on; the removal waits
            // for SaveChanges or for the next auto-committing Add.
            this.Delete(instance);
        }

        /// <summary>
        /// Mark the reserved instance as deleted
        /// </summary>
        /// <typeparam name="TModel">
        /// TModel indicates which type will be represented as a database table 
        /// </typeparam>
        /// <param name="instance">
        /// The data instance which need to delete
        /// </param>
        public void Delete<TModel>(TModel instance) where TModel : class, IEntity
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            // Remove expects an entity tracked by this context, such as one returned by Single or
            // Query on this repository.
            this._context.Set<TModel>().Remove(instance);
        }

        /// <summary>
        /// Mark the single instance meeting the condition as deleted
        /// </summary>
        /// <typeparam name="TModel">
        /// TModel indicates which type will be represented as a database table 
        /// </typeparam>
        /// <param name="predicate">
        /// The expression to define the condition to be met for the elements to return
        /// </param>
        public void Delete<TModel>(Expression<Func<TModel, Boolean>> predicate) where TModel : class, IEntity
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            // SingleOrDefault throws when more than one row matches; when none match it returns
            // null, and Delete(instance) then throws.
            var instance = this.Single(predicate);

            this.Delete(instance);
        }

        /// <summary>
        /// Mark all instances meeting the condition as deleted
        /// </summary>
        /// <typeparam name="TModel">
        /// TModel indicates which type will be represented as a database table 
        /// </typeparam>
        /// <param name="predicate">
        /// The expression to define the condition to be met for the elements to return
        /// </param>
        public void DeleteAll<TModel>(Expression<Func<TModel, Boolean>> predicate) where TModel : class, IEntity
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            // The query runs when the loop starts enumerating it, and each match is only marked
            // for removal; if nothing matches, nothing is marked.
            var instances = this.Query(predicate);

            foreach (TModel instance in instances)
            {
                this.Delete(instance);
            }
        }

        /// <summary>
        /// Get an entity from database using the primary Key
        /// </summary>
        /// <typeparam name="TModel">
        /// TModel indicates which type will be represented as a database table 
        /// </typeparam>
        /// <param name="key">
        /// The primary key of entity
        /// </param>
        /// <returns>
        /// An instance of the entity corresponding to the primary key
        /// </returns>
        public TModel Single<TModel>(object key) where TModel : class, IEntity
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            // Find checks entities already tracked by the context before querying the database,
            // and returns null when the key is not found.
            return this._context.Set<TModel>().Find(key);
        }


        /// <summary>
        /// Get an entity from database using the condition
        /// </summary>
        /// <typeparam name="TModel">
        /// TModel indicates which type will be represented as a database table 
        /// </typeparam>
        /// <param name="predicate">
        /// The expression to define the condition to be met for the elements to return
        /// </param>
        /// <returns>
        /// An instance of the entity meeting the condition
        /// </returns>
        public TModel Single<TModel>(Expression<Func<TModel, Boolean>> predicate) where TModel : class, IEntity
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            // Returns null when no row matches, and throws InvalidOperationException when more
            // than one row matches.
            return this._context.Set<TModel>().SingleOrDefault(predicate);
        }

        /// <summary>
        /// Get a collection of entities from database using the condition
        /// </summary>
        /// <typeparam name="TModel">
        /// TModel indicates which type will be represented as a database table 
        /// </typeparam>
        /// <param name="predicate">
        /// The expression to define the condition to be met for the elements to return
        /// </param>
        /// <returns>
        /// A collection of proxy instances of entiteis meeting the condition
        /// </returns>
        public IQueryable<TModel> Query<TModel>(Expression<Func<TModel, Boolean>> predicate) where TModel : class, IEntity
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            // Deferred: nothing is read until the caller enumerates, and the result stays tied to
            // this context, so enumerating after Dispose fails.
            return this._context.Set<TModel>().Where(predicate);
        }

        #endregion Repository Implement

        #region IDisposable Members

        public void Dispose()
        {
            // The context is never null after construction, so this check only guards against
            // paths that skip the constructor checks.
            if (this._context != null)
            {
                this._context.Dispose();
            }
        }

        #endregion IDisposable Members

        #endregion Instance Method

        #region Helper

        /// <summary>
        /// Commint the Data Context if not implement Unit of Work
        /// </summary>
        /// <returns>
        /// The number of object written to the underlying database
        /// </returns>
        public int SaveChanges()
        {
            // Callers must use this to persist deletes, and to persist inserts when auto-commit is
            // off.
            return SaveChangesContext();
        }

        /// <summary>
        /// Commint the Data Context if the Data Context not empty
        /// </summary>
        /// <returns>
        /// The number of objects written to the underlying database
        /// </returns>
        private int SaveChangesContext()
        {
            if (this._context == null)
            {
                return 0;
            }
            return this._context.SaveChanges();
        }

        /// <summary>
        /// Commint the Data Context if not implement Unit of Work
        /// </summary>
        /// <returns>
        /// The number of objects written to the underlying database 
        /// or 0 when objects don't writtent to the underlying database
        /// </returns>
        private int SaveChangesWhenAutoCommit()
        {
            if (this._autoCommit)
            {
                return SaveChangesContext();
            }
            return 0;
        }

        #endregion Helper
    }
}
