// Stand-in for Rhino.Mocks: only what the first commit's tests use (MockRepository.DynamicMock,
// Expect.Call(...).IgnoreArguments().Return(...), ReplayAll, VerifyAll), on Castle DynamicProxy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Castle.DynamicProxy;

namespace Rhino.Mocks
{
    /// <summary>
    /// Makes dynamic mocks. In record mode a call on a mock becomes an expectation (completed by
    /// <see cref="Expect.Call{T}"/>); after <see cref="ReplayAll"/> an expected call gives its value,
    /// any other call runs the class's own member (or gives the default value for an interface or
    /// abstract member). <see cref="VerifyAll"/> fails when an expectation was never called. A mock
    /// made after <see cref="ReplayAll"/> records until the next <see cref="ReplayAll"/>.
    /// </summary>
    public class MockRepository
    {
        private static readonly ProxyGenerator generator = new ProxyGenerator();
        private readonly List<Expectation> expectations = new List<Expectation>();
        private readonly List<object> mocks = new List<object>();
        private readonly HashSet<object> replaying = new HashSet<object>();
        private bool constructing;

        [ThreadStatic] internal static Expectation LastRecorded;

        public T DynamicMock<T>(params object[] argumentsForConstructor) where T : class
        {
            var interceptor = new MockInterceptor(this);
            if (typeof(T).IsInterface)
            {
                var mock = generator.CreateInterfaceProxyWithoutTarget(typeof(T), interceptor);
                mocks.Add(mock);
                return (T)mock;
            }
            // Calls the constructor makes on the mock run as they are; they are no expectations.
            constructing = true;
            try
            {
                var mock = generator.CreateClassProxy(typeof(T), argumentsForConstructor, interceptor);
                mocks.Add(mock);
                return (T)mock;
            }
            finally
            {
                constructing = false;
            }
        }

        public void ReplayAll()
        {
            replaying.UnionWith(mocks);
        }

        public void VerifyAll()
        {
            var missed = expectations.Where(e => e.CallCount == 0).ToList();
            if (missed.Count > 0)
            {
                throw new ExpectationViolationException(string.Join(Environment.NewLine,
                    missed.Select(e => e.Method.DeclaringType.Name + "." + e.Method.Name + "; Expected #1, Actual #0.")));
            }
        }

        internal void Intercept(IInvocation invocation)
        {
            var method = invocation.Method;
            if (constructing && !method.IsAbstract)
            {
                invocation.Proceed();
                return;
            }
            if (!replaying.Contains(invocation.Proxy))
            {
                var expectation = new Expectation(invocation.Proxy, method, invocation.Arguments);
                expectations.Add(expectation);
                LastRecorded = expectation;
                invocation.ReturnValue = DefaultOf(method.ReturnType);
                return;
            }
            var match = expectations.Where(e => e.Matches(invocation.Proxy, method, invocation.Arguments))
                                    .OrderBy(e => e.CallCount).FirstOrDefault();
            if (match != null)
            {
                match.CallCount++;
                invocation.ReturnValue = match.HasReturnValue ? match.ReturnValue : DefaultOf(method.ReturnType);
                return;
            }
            if (!method.IsAbstract)
            {
                invocation.Proceed();
                return;
            }
            invocation.ReturnValue = DefaultOf(method.ReturnType);
        }

        private static object DefaultOf(Type type)
        {
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>Thrown by <see cref="MockRepository.VerifyAll"/> for an expectation not met.</summary>
    public class ExpectationViolationException : Exception
    {
        public ExpectationViolationException(string message) : base(message)
        {
        }
    }

    internal class MockInterceptor : IInterceptor
    {
        private readonly MockRepository repository;

        public MockInterceptor(MockRepository repository)
        {
            this.repository = repository;
        }

        public void Intercept(IInvocation invocation)
        {
            repository.Intercept(invocation);
        }
    }

    internal class Expectation
    {
        private readonly object mock;
        private readonly object[] arguments;

        public Expectation(object mock, MethodInfo method, object[] arguments)
        {
            this.mock = mock;
            Method = method;
            this.arguments = (object[])arguments.Clone();
        }

        public MethodInfo Method { get; }
        public bool IgnoreArguments { get; set; }
        public bool HasReturnValue { get; set; }
        public object ReturnValue { get; set; }
        public int CallCount { get; set; }

        public bool Matches(object proxy, MethodInfo method, object[] args)
        {
            return ReferenceEquals(proxy, mock) && method == Method &&
                   (IgnoreArguments || arguments.SequenceEqual(args));
        }
    }
}
