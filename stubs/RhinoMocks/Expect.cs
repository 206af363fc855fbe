// Stand-in for Rhino.Mocks: Expect.Call and the options of the expectation it completes.
using System;

namespace Rhino.Mocks
{
    /// <summary>Takes the call just made on a mock in record mode as an expectation.</summary>
    public static class Expect
    {
        public static IMethodOptions<T> Call<T>(T ignored)
        {
            var expectation = MockRepository.LastRecorded;
            if (expectation == null)
            {
                throw new InvalidOperationException("Expect.Call needs a call on a mock in record mode.");
            }
            MockRepository.LastRecorded = null;
            return new MethodOptions<T>(expectation);
        }
    }

    public interface IMethodOptions<T>
    {
        IMethodOptions<T> IgnoreArguments();
        IMethodOptions<T> Return(T value);
    }

    internal class MethodOptions<T> : IMethodOptions<T>
    {
        private readonly Expectation expectation;

        public MethodOptions(Expectation expectation)
        {
            this.expectation = expectation;
        }

        public IMethodOptions<T> IgnoreArguments()
        {
            expectation.IgnoreArguments = true;
            return this;
        }

        public IMethodOptions<T> Return(T value)
        {
            expectation.HasReturnValue = true;
            expectation.ReturnValue = value;
            return this;
        }
    }
}
