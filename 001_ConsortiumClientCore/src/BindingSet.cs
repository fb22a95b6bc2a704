using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using TinyIoC;

namespace Consortium.Client.Core
{
    /// <summary>
    /// Bindings made in code between a bind target (a view, a cell) and its context of type
    /// TSource: set.Bind(obj).For(o => o.Prop).To(vm => vm.Prop) or .To("Method"), then Apply().
    /// </summary>
    public class BindingSet<TTarget, TSource> where TTarget : IBindTarget
    {
        readonly TTarget m_bindTarget;
        readonly List<BindingMember> m_members = new List<BindingMember>();

        public BindingSet(TTarget bindTarget)
        {
            m_bindTarget = bindTarget;
        }

        /// <summary>
        /// Binds a member of target, named by For (or the target type's default binding).
        /// </summary>
        public BindingSetTarget<TTarget, TSource, T> Bind<T>(T target)
        {
            var member = new BindingMember(target, m_bindTarget, typeof(TSource));
            m_members.Add(member);
            return new BindingSetTarget<TTarget, TSource, T>(this, member);
        }

        /// <summary>
        /// Binds a property of the bind target itself.
        /// </summary>
        public BindingSetTarget<TTarget, TSource, TTarget> Bind(Expression<Func<TTarget, object>> property)
        {
            return Bind(m_bindTarget).For(property);
        }

        /// <summary>
        /// Creates the bindings and starts them on the bind target.
        /// </summary>
        public void Apply()
        {
            var factory = TinyIoCContainer.Current.Resolve<BindingFactory>();
            var bindings = m_members.Select(factory.CreateBinding).ToList();
            TinyIoCContainer.Current.Resolve<BindingService>().AddBindings(m_bindTarget, bindings);
        }
    }

    public class BindingSetTarget<TTarget, TSource, T> where TTarget : IBindTarget
    {
        readonly BindingSet<TTarget, TSource> m_set;
        readonly BindingMember m_member;

        public BindingSetTarget(BindingSet<TTarget, TSource> set, BindingMember member)
        {
            m_set = set;
            m_member = member;
        }

        public BindingSetTarget<TTarget, TSource, T> For(Expression<Func<T, object>> property)
        {
            m_member.TargetMember = Extensions.LambdaExpressionExtensions.GetMemberInfo(property);
            m_member.TargetName = m_member.TargetMember.Name;
            return this;
        }

        /// <summary>
        /// The source property, or a property of a property (vm => vm.Product.ImageUrls).
        /// </summary>
        public BindingSet<TTarget, TSource> To(Expression<Func<TSource, object>> property)
        {
            var names = new List<string>();
            var body = property.Body;
            if (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked)
                body = ((UnaryExpression)body).Operand;

            for (var access = body as MemberExpression; access != null; access = access.Expression as MemberExpression)
                names.Insert(0, access.Member.Name);

            if (names.Count == 0)
                throw new NotSupportedException("Invalid source passed to To(), " + property);

            m_member.SourceName = string.Join(".", names);
            return m_set;
        }

        /// <summary>
        /// The source method, called by the target's event or command.
        /// </summary>
        public BindingSet<TTarget, TSource> To(string methodName)
        {
            m_member.SourceName = methodName;
            return m_set;
        }
    }

    public static class BindingSetExtensions
    {
        public static BindingSet<TTarget, TSource> CreateBindingSet<TTarget, TSource>(this TTarget bindTarget) where TTarget : IBindTarget
        {
            return new BindingSet<TTarget, TSource>(bindTarget);
        }

        /// <summary>
        /// Stops and removes every binding of the bind target.
        /// </summary>
        public static void ClearAllBindings(this IBindTarget bindTarget)
        {
            TinyIoCContainer.Current.Resolve<BindingService>().RemoveBindings(bindTarget);
        }

        /// <summary>
        /// Follows a change of the bind target's context and updates its targets from it.
        /// </summary>
        public static void UpdateBindings(this IBindTarget bindTarget)
        {
            TinyIoCContainer.Current.Resolve<BindingService>().UpdateBindings(bindTarget);
        }
    }
}
