// Stand-in: NUnit 2's TestFixtureSetUp, TestFixtureTearDown and ExpectedException, which NUnit 3
// dropped, rebuilt on NUnit 3 for the first commit's tests.
using System;
using NUnit.Framework.Interfaces;
using NUnit.Framework.Internal;
using NUnit.Framework.Internal.Commands;

namespace NUnit.Framework
{
    /// <summary>NUnit 2's name for <see cref="OneTimeSetUpAttribute"/>.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class TestFixtureSetUpAttribute : OneTimeSetUpAttribute
    {
    }

    /// <summary>NUnit 2's name for <see cref="OneTimeTearDownAttribute"/>.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class TestFixtureTearDownAttribute : OneTimeTearDownAttribute
    {
    }

    /// <summary>
    /// The test passes only when it throws the expected exception type (or a type derived from it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class ExpectedExceptionAttribute : NUnitAttribute, IWrapTestMethod
    {
        public ExpectedExceptionAttribute()
        {
        }

        public ExpectedExceptionAttribute(Type exceptionType)
        {
            ExpectedException = exceptionType;
        }

        /// <summary>
        /// Only the exception type can be set in this stub, unlike NUnit 2, whose attribute also
        /// takes an expected message, a message match type, a user message and a handler.
        /// </summary>
        public Type ExpectedException { get; set; }

        public TestCommand Wrap(TestCommand command)
        {
            return new ExpectedExceptionCommand(command, ExpectedException ?? typeof(Exception));
        }

        private class ExpectedExceptionCommand : DelegatingTestCommand
        {
            private readonly Type expectedType;

            public ExpectedExceptionCommand(TestCommand innerCommand, Type expectedType) : base(innerCommand)
            {
                this.expectedType = expectedType;
            }

            public override TestResult Execute(TestExecutionContext context)
            {
                Type caughtType = null;
                try
                {
                    innerCommand.Execute(context);
                }
                catch (Exception ex)
                {
                    if (ex is NUnitException && ex.InnerException != null)
                    {
                        ex = ex.InnerException;
                    }
                    caughtType = ex.GetType();
                }

                // Here a type derived from the expected one also passes, unlike NUnit 2, where the
                // thrown type has to match the expected type exactly.
                if (caughtType != null && expectedType.IsAssignableFrom(caughtType))
                {
                    context.CurrentResult.SetResult(ResultState.Success);
                }
                else if (caughtType != null)
                {
                    context.CurrentResult.SetResult(ResultState.Failure,
                        $"Expected {expectedType.Name} but got {caughtType.Name}");
                }
                else
                {
                    context.CurrentResult.SetResult(ResultState.Failure,
                        $"Expected {expectedType.Name} but no exception was thrown");
                }
                return context.CurrentResult;
            }
        }
    }
}
