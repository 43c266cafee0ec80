/*
 * Extension methods that run every subscriber of an async multicast delegate one after another,
 * awaiting each returned Task before starting the next. Subscribers run in invocation-list order,
 * never concurrently. Calling one on a null delegate throws a NullReferenceException from
 * GetInvocationList.
 */
using System;
using System.Threading.Tasks;

namespace TelreRen.Extensions
{
    public static class EventHandlerExtensions
    {
        public static async Task InvokeAllAsync(this Func<Task> @event)
        {
            Delegate[] subscribers = @event.GetInvocationList();

            for (var i = 0; i < subscribers.Length; i++)
            {
                // Invoking the multicast delegate directly would return only the last subscriber's
                // Task. Awaiting each one here means a thrown exception surfaces and skips the
                // remaining subscribers.
                await ((Func<Task>)subscribers[i])();
            }
        }

        public static async Task InvokeAllAsync<T1>(this Func<T1, Task> @event, T1 param1)
        {
            Delegate[] subscribers = @event.GetInvocationList();

            for (var i = 0; i < subscribers.Length; i++)
            {
                await ((Func<T1, Task>)subscribers[i])(param1);
            }
        }

        public static async Task InvokeAllAsync<T1, T2>(this Func<T1, T2, Task> @event, T1 param1, T2 param2)
        {
            Delegate[] subscribers = @event.GetInvocationList();

            for (var i = 0; i < subscribers.Length; i++)
            {
                await ((Func<T1, T2, Task>)subscribers[i])(param1, param2);
            }
        }
    }
}
