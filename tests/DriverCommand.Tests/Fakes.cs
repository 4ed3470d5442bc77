/*
 * Holds test helpers: Fake, a DispatchProxy double whose Of method creates a proxy with answers
 * keyed by method name and whose CallsOf method returns its call log; Drivers, which builds a
 * sample driver response; and SyncDispatcher, which runs dispatched actions inline.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using DalneLia.UI.Interface;

namespace DriverCommand.Tests
{
    /// <summary>
    /// Test double for an interface the code reaches Windows (service pipe, toasts, WMI, dialogs) through:
    /// records every call and answers from the given answers, else with a default (empty collections,
    /// completed tasks).
    /// </summary>
    public class Fake : DispatchProxy
    {
        /// <summary>
        /// Writes lock the list because a proxy may be called from several threads. Readers going
        /// through CallsOf do not take the lock.
        /// </summary>
        public readonly List<(string Name, object[] Args)> Calls = new();
        /// <summary>
        /// Answers are keyed by method name only, so overloads of one name share an answer.
        /// </summary>
        private readonly Dictionary<string, Func<object[], object>> _answers = new();

        public static T Of<T>(params (string Name, Func<object[], object> Answer)[] answers) where T : class
        {
            // DispatchProxy.Create needs T to be an interface and returns an object derived from
            // Fake, hence the cast through object.
            var proxy = Create<T, Fake>();
            foreach (var (name, answer) in answers)
                ((Fake)(object)proxy)._answers[name] = answer;
            return proxy;
        }

        public static List<(string Name, object[] Args)> CallsOf(object proxy) => ((Fake)proxy).Calls;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            lock (Calls) Calls.Add((method.Name, args));
            // The value an answer returns must fit the method's return type.
            if (_answers.TryGetValue(method.Name, out var answer))
                return answer(args);
            var type = method.ReturnType;
            if (type == typeof(Task))
                return Task.CompletedTask;
            // For example, Task<IList<int>> gives a completed task holding an empty List<int>.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(type.GenericTypeArguments[0])
                    .Invoke(null, new[] { Default(type.GenericTypeArguments[0]) });
            return Default(type);
        }

        private static object Default(Type type)
        {
            // Generic collection interfaces become a List<> of the same type arguments, so
            // IEnumerable<string> gives an empty List<string>. Concrete collections are created
            // directly.
            if (type.IsGenericType && type.Namespace == "System.Collections.Generic")
                return Activator.CreateInstance(type.IsInterface ? typeof(List<>).MakeGenericType(type.GenericTypeArguments) : type);
            // Value types give their zero value, while void and any other reference type give
            // null.
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>
    /// The Link follows the same name pattern with V1.2 that the database test stores.
    /// </summary>
    public static class Drivers
    {
        /// <summary>A repack server answer for one driver package.</summary>
        public static DriverCommand.Core.Models.DriverDetailResponse Response(int id, DriverCommand.Core.Kernel.Enumeration.DriverCategory category) =>
            new() { Id = id, Category = category, Vendor = "V", Name_eng = "Driver " + id, Internal_category = "C", Install_command = "install.bat", Link = $"D{id}_V1.2_SN9_ff00.zip" };
    }

    /// <summary>Runs dispatched actions at once on the calling thread.</summary>
    public class SyncDispatcher : IDispatcherService
    {
        /// <summary>
        /// The action has finished before Dispatch returns true, so tests see its effects at once.
        /// </summary>
        public bool Dispatch(Action action)
        {
            action();
            return true;
        }
    }
}
