// Replaces the Battlehub Runtime Editor asset (Battlehub.Utils.Strong), written from its callers.
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Battlehub.Utils
{
    /// <summary>Names members by expression instead of by string, so renames are checked by the compiler.</summary>
    public static class Strong
    {
        /// <summary>
        /// The property that the expression (T i) => i.Property reads. propertyName is the
        /// property's name for an expression that does not name a property itself (optional).
        /// </summary>
        public static PropertyInfo PropertyInfo<T, U>(Expression<Func<T, U>> expression, string propertyName = null)
        {
            Expression body = expression.Body;
            if (body.NodeType == ExpressionType.Convert)
            {
                body = ((UnaryExpression)body).Operand;
            }
            if (body is MemberExpression member && member.Member is PropertyInfo property)
            {
                return property;
            }
            PropertyInfo named = propertyName == null ? null : typeof(T).GetProperty(propertyName,
                BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (named == null)
            {
                throw new ArgumentException("The expression names no property of " + typeof(T) + ": " + expression, nameof(expression));
            }
            return named;
        }
    }
}
