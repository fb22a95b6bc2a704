/*
 * Finds the member a lambda like x => x.Name accesses, returning null for any other body shape.
 */
namespace Consortium.Client.Core.Extensions
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;

    public static class LambdaExpressionExtensions
    {
        public static MemberInfo GetMemberInfo(this LambdaExpression expression)
        {
            Expression body = expression.Body;
            if (body == null)
            {
                return null;
            }
            
            // A value-type member returned as object, as in x => x.Count, is wrapped in a Convert
            // node that must be stripped.
            if (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked)
            {
                body = ((UnaryExpression)body).Operand;
            }

            if (body.NodeType == ExpressionType.MemberAccess)
            { // Field? Property?
                return ((MemberExpression)body).Member;
            }

            return null;
        }
    }
}
