/*
 * Builds one predicate lambda from several: start from True<T>() and chain And. And moves the
 * right lambda's body onto the left lambda's parameter and joins the two bodies with AndAlso, so
 * the right condition runs only when the left one holds.
 */
using System;
using System.Linq.Expressions;

namespace Zennebex.Servizio.Infrastructure
{
    /// <summary>
    /// Builds a filter one condition at a time; the result is a plain lambda that LiteDB can read.
    /// </summary>
    public static class PredicateBuilder
    {
        public static Expression<Func<T, bool>> True<T>()
        {
            return x => true;
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            var parametro = left.Parameters[0];
            // Without this swap, the result would use a parameter it does not declare and could
            // not be compiled.
            var destra = new Sostituisci(right.Parameters[0], parametro).Visit(right.Body);
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(left.Body, destra), parametro);
        }

        private class Sostituisci : ExpressionVisitor
        {
            private readonly ParameterExpression _da;
            private readonly ParameterExpression _a;

            public Sostituisci(ParameterExpression da, ParameterExpression a)
            {
                _da = da;
                _a = a;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                return node == _da ? _a : base.VisitParameter(node);
            }
        }
    }
}
