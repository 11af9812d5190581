/*
 * Castle async interceptor that slows intercepted asynchronous calls by awaiting
 * MockHttpRequest.Get. With its default argument, that call asks the delay service to hold its
 * reply for 1000 ms. One override handles Task-returning methods and the other handles
 * Task<TResult>. Each checks the target's return type and otherwise just proceeds.
 */
namespace Ixdalin.Mobile.Core.Mocking
{
    using System;
    using System.Threading.Tasks;
    using Castle.DynamicProxy;

    public class MockHttpRequestInterceptor : AsyncInterceptorBase
    {
        private readonly MockHttpRequest _mockHttpRequest;

        public MockHttpRequestInterceptor(MockHttpRequest mockHttpRequest)
        {
            _mockHttpRequest = mockHttpRequest;
        }

        protected override async Task InterceptAsync(IInvocation invocation, IInvocationProceedInfo proceedInfo, Func<IInvocation, IInvocationProceedInfo, Task> proceed)
        {
            // When this check holds, the simulated delay finishes before the real call starts.
            if (typeof(Task) == invocation.MethodInvocationTarget.ReturnType.BaseType)
            {
                await _mockHttpRequest.Get().ConfigureAwait(false);
                await proceed(invocation, proceedInfo).ConfigureAwait(false);
                return;
            }

            await proceed(invocation, proceedInfo).ConfigureAwait(false);
        }

        protected override async Task<TResult> InterceptAsync<TResult>(IInvocation invocation, IInvocationProceedInfo proceedInfo, Func<IInvocation, IInvocationProceedInfo, Task<TResult>> proceed)
        {
            // For a Task<TResult> return type the base type is Task, so this branch runs; the real
            // call completes first and its result is held until the delay ends.
            if (typeof(Task) == invocation.MethodInvocationTarget.ReturnType.BaseType)
            {
                var result = await proceed(invocation, proceedInfo).ConfigureAwait(false);
                await _mockHttpRequest.Get().ConfigureAwait(false);
                return result;
            }

            return await proceed(invocation, proceedInfo).ConfigureAwait(false);
        }
    }
}
