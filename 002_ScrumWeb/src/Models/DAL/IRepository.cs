/*
 * Declares a generic data-access contract over classes marked IEntity. It offers queryable reads,
 * lookup by key or by predicate, and adds and deletes in several forms. Changes are committed
 * together by SaveChanges. An instance is IDisposable, and its owner disposes it.
 */
namespace Scrum.Web.Models.DAL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// Repositori genèric sobre les entitats de la BBDD
    /// </summary>
    public interface IRepository : IDisposable
    {
        void Add<TModel>(TModel instance) where TModel : class, IEntity;
        void Add<TModel>(IEnumerable<TModel> instances) where TModel : class, IEntity;
        IQueryable<TModel> All<TModel>() where TModel : class, IEntity;
        void Delete<TModel>(object key) where TModel : class, IEntity;
        void Delete<TModel>(TModel instance) where TModel : class, IEntity;
        void Delete<TModel>(Expression<Func<TModel, Boolean>> predicate) where TModel : class, IEntity;
        void DeleteAll<TModel>(Expression<Func<TModel, Boolean>> predicate) where TModel : class, IEntity;
        /// <summary>
        /// The tests expect null, not an exception, when no entity has the key.
        /// </summary>
        TModel Single<TModel>(object key) where TModel : class, IEntity;
        TModel Single<TModel>(Expression<Func<TModel, Boolean>> predicate) where TModel : class, IEntity;
        IQueryable<TModel> Query<TModel>(Expression<Func<TModel, Boolean>> predicate) where TModel : class, IEntity;
        int SaveChanges();
    }
}
