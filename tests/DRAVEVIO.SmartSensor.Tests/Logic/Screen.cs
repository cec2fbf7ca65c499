using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic
{
    /// <summary>
    /// A screen that only the test looks at, for the popup manager, the navigation and the use
    /// cases' callbacks: each call is noted with its texts (and a page with its type), and a popup's
    /// closing callback gets at once the answer the test chose, as the user would give it; with no
    /// answer the popup closes unanswered.
    /// </summary>
    public class Screen : DispatchProxy
    {
        public object[] Answer { get; set; } = { DialogResult.Ok };

        /// <summary>
        /// Answers for one method, by its name, in place of Answer.
        /// </summary>
        public ConcurrentDictionary<string, object[]> AnswerTo { get; } = new ConcurrentDictionary<string, object[]>();

        /// <summary>
        /// Answers for one method given after the call has returned, as a user answers a popup
        /// the app waits for.
        /// </summary>
        public ConcurrentDictionary<string, object[]> AnswerLaterTo { get; } = new ConcurrentDictionary<string, object[]>();

        public ConcurrentQueue<string> Calls { get; } = new ConcurrentQueue<string>();

        /// <summary>
        /// The arguments of the last call of each name, e.g. "GoPageAsync<IAssetDashboardPage>".
        /// </summary>
        public ConcurrentDictionary<string, object[]> ArgsOf { get; } = new ConcurrentDictionary<string, object[]>();

        public static T Of<T>(out Screen screen)
        {
            var proxy = DispatchProxy.Create<T, Screen>();
            screen = proxy as Screen;
            return proxy;
        }

        /// <summary>
        /// Waits for a call that starts with the given text, e.g. "ShowMessageAsync Text_Ok".
        /// </summary>
        public async Task Until(string call)
        {
            for (var waited = 0; !Calls.Any(c => c.StartsWith(call, StringComparison.Ordinal)); waited += 50)
            {
                Assert.True(waited < 30000, $"No {call} in: {string.Join("; ", Calls)}");
                await Task.Delay(50);
            }
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            var name = method.IsGenericMethod ? $"{method.Name}<{method.GetGenericArguments()[0].Name}>" : method.Name;
            ArgsOf[name] = args;
            Calls.Enqueue(string.Join(" ", args.OfType<string>().Prepend(name)));
            var closed = args.OfType<Delegate>().LastOrDefault();
            var later = AnswerLaterTo.TryGetValue(method.Name, out var given);
            var answer = later || AnswerTo.TryGetValue(method.Name, out given) ? given : Answer;
            void Close() => closed?.DynamicInvoke(answer.Take(closed.GetType().GetMethod("Invoke").GetParameters().Length).ToArray());
            if (answer != null)
            {
                if (later)
                {
                    Task.Run(Close);
                }
                else
                {
                    Close();
                }
            }

            var type = method.ReturnType;
            if (type == typeof(Task))
            {
                return Task.CompletedTask;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(type.GetGenericArguments()).Invoke(null, new object[] { null });
            }
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }
}
