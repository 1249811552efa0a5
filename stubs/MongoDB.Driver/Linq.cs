// Stand-in for the legacy driver's LINQ provider (MongoDB.Driver.Linq): queries run over the
// stored documents in memory. As on a real server, a path through a missing nested document reads
// as null instead of throwing.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace MongoDB.Driver.Linq
{
    public static class LinqExtensionMethods
    {
        public static IQueryable<T> AsQueryable<T>(this MongoCollection<T> collection)
        {
            // This copies the collection's documents into a list when the queryable is made, so a
            // query sees them as they stood at that moment. The real driver turns the queryable
            // into a server query that runs only when it is enumerated.
            return new MongoQueryable<T>(collection.FindAll().ToList().AsQueryable());
        }
    }

    internal class MongoQueryable<T> : IOrderedQueryable<T>, IQueryProvider
    {
        private readonly IQueryable inner;

        public MongoQueryable(IQueryable inner)
        {
            this.inner = inner;
        }

        public System.Type ElementType
        {
            get { return typeof(T); }
        }

        public Expression Expression
        {
            get { return inner.Expression; }
        }

        public IQueryProvider Provider
        {
            get { return this; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)inner).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression)
        {
            return new MongoQueryable<TElement>(inner.Provider.CreateQuery<TElement>(new NullSafe().Visit(expression)));
        }

        public IQueryable CreateQuery(Expression expression)
        {
            return inner.Provider.CreateQuery(new NullSafe().Visit(expression));
        }

        public TResult Execute<TResult>(Expression expression)
        {
            return inner.Provider.Execute<TResult>(new NullSafe().Visit(expression));
        }

        public object Execute(Expression expression)
        {
            return inner.Provider.Execute(new NullSafe().Visit(expression));
        }

        private class NullSafe : ExpressionVisitor
        {
            protected override Expression VisitMember(MemberExpression node)
            {
                Expression target = Visit(node.Expression);
                if (target == null || target is ConstantExpression || target.Type.IsValueType)
                {
                    return node.Update(target);
                }
                return Expression.Condition(Expression.Equal(target, Expression.Constant(null, target.Type)), Expression.Default(node.Type), node.Update(target));
            }
        }
    }
}
