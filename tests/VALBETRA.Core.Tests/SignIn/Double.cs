using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace VALBETRA.Core.Tests.SignIn
{
    /// <summary>
    /// Stands in for an edge of the program (the backend, the device): answers the members it is given,
    /// and the neutral value (null, false, 0, a completed task) for the others.
    /// </summary>
    public class Double<T> : DispatchProxy where T : class
    {
        /// <summary>
        /// Set by With right after creation, because DispatchProxy.Create builds the instance
        /// without constructor arguments.
        /// </summary>
        private Dictionary<string, Func<object[], object>> _answers;

        /// <summary>
        /// Answers are keyed by member name, so overloads share one answer and a duplicated name
        /// throws in ToDictionary.
        /// </summary>
        public static T With(params (string Member, Func<object[], object> Answer)[] answers)
        {
            var proxy = Create<T, Double<T>>();
            ((Double<T>)(object)proxy)._answers = answers.ToDictionary(x => x.Member, x => x.Answer);
            return proxy;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            // Property getters are compiled as get_Name, and stripping that prefix lets answers be
            // keyed by the property name. Setters keep their set_ prefix.
            var name = method.Name.StartsWith("get_", StringComparison.Ordinal) ? method.Name.Substring(4) : method.Name;
            // The answer receives the raw argument array of the call.
            return _answers.TryGetValue(name, out var answer) ? answer(args) : Neutral(method.ReturnType);
        }

        private static object Neutral(Type type)
        {
            if (type == typeof(void))
            {
                return null;
            }

            if (type == typeof(Task))
            {
                return Task.CompletedTask;
            }

            // Task<T> recurses into the neutral value of T. Example: Task<bool> becomes a
            // completed task holding false, and Task<List<X>> a completed task holding null.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var inner = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(inner)
                    .Invoke(null, new[] { Neutral(inner) });
            }

            // Value types get their default (0, false, a zeroed struct); reference types, strings
            // and lists included, get null.
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
