using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace MessageCenterUI.Tests
{
    /// <summary>
    /// Records every event a view-model raises, in order and with its arguments, until disposed.
    /// </summary>
    sealed class Recorder : IDisposable
    {
        private readonly object source;
        private readonly List<(EventInfo Info, Delegate Handler)> handlers = new List<(EventInfo, Delegate)>();
        private readonly List<(string Name, object[] Args)> raised = new List<(string, object[])>();

        public Recorder(object source)
        {
            this.source = source;
            MethodInfo record = typeof(Recorder).GetMethod(nameof(Record), BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (EventInfo info in source.GetType().GetEvents())
            {
                ParameterExpression[] parameters = info.EventHandlerType.GetMethod("Invoke").GetParameters()
                    .Select(parameter => Expression.Parameter(parameter.ParameterType)).ToArray();
                Expression call = Expression.Call(Expression.Constant(this), record, Expression.Constant(info.Name),
                    Expression.NewArrayInit(typeof(object), parameters.Select(parameter => Expression.Convert(parameter, typeof(object)))));
                Delegate handler = Expression.Lambda(info.EventHandlerType, call, parameters).Compile();
                info.AddEventHandler(source, handler);
                handlers.Add((info, handler));
            }
        }

        private void Record(string name, object[] args)
        {
            raised.Add((name, args));
        }

        /// <summary>
        /// The names of the events raised so far, in order.
        /// </summary>
        public string[] Names
        {
            get { return raised.Select(item => item.Name).ToArray(); }
        }

        /// <summary>
        /// The first argument of each time the named event was raised, in order.
        /// </summary>
        public List<T> Of<T>(string name)
        {
            return raised.Where(item => item.Name == name).Select(item => (T)item.Args[0]).ToList();
        }

        /// <summary>
        /// All arguments of each time the named event was raised, in order.
        /// </summary>
        public List<object[]> All(string name)
        {
            return raised.Where(item => item.Name == name).Select(item => item.Args).ToList();
        }

        public void Dispose()
        {
            foreach ((EventInfo info, Delegate handler) in handlers)
            {
                info.RemoveEventHandler(source, handler);
            }
        }
    }
}
