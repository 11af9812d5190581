/*
 * Adds the entity only when no row matches the predicate, or, with no predicate, only when the set
 * is empty. Otherwise it adds nothing and returns null.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace Ixdalin.Link.Utilities.Extensions.EfCore;

public static class DbSetExtensions
{
    public static EntityEntry<T> AddIfNotExists<T>(
        this DbSet<T> dbSet,
        T entity,
        Expression<Func<T, bool>> predicate = null) where T : class, new()
    {
        var exists = predicate != null ? dbSet.Any(predicate) : dbSet.Any();
        return !exists ? dbSet.Add(entity) : null;
    }
}
