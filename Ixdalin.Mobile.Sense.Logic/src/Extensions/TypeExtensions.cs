/*
 * Converts an object to a Type known only at run time through a compiled expression tree, casting
 * first to the value's own runtime type so that conversion operators declared on it apply.
 */
using System;
using System.Linq.Expressions;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class TypeExtensions
    {
        public static object Cast(this Type Type, object data)
        {
            var dataParam = Expression.Parameter(typeof(object), "data");
            var body = Expression.Block(Expression.Convert(Expression.Convert(dataParam, data.GetType()), Type));

            var run = Expression.Lambda(body, dataParam).Compile();
            return run.DynamicInvoke(data);
        }
    }
}
