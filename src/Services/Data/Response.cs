/*
 * Wraps the outcome of a call as either a result or a list of error messages. Instances are built
 * through the static factories, because every constructor is protected. Success and Error run
 * their callback only for the matching outcome. The Action overloads return the same instance, so
 * calls can be chained, as in r.Success(...).Error(...).
 */
using System;
using System.Collections.Generic;

namespace TelreRen.Services.Data
{
    public class Response<TResponse>
    {
        public bool SuccessResult { get; }
        public TResponse Result { get; set; }
        /// <summary>
        /// Starts as an empty list, so Errors is not null after construction unless a caller
        /// assigns null through the setter.
        /// </summary>
        public List<string> Errors { get; set; } = new List<string>();

        public Response<TResponse> Success(Action<TResponse> callback)
        {
            if (SuccessResult)
            {
                callback(Result);
            }
            return this;
        }

        public TResult Success<TResult>(Func<TResponse, TResult> callback)
        {
            if (SuccessResult)
            {
                return callback(Result);
            }
            // On failure no callback runs, and the caller gets default: null for reference types,
            // or 0 for an int.
            return default(TResult);
        }

        public Response<TResponse> Error(Action<List<string>> callback)
        {
            if (!SuccessResult)
            {
                callback(Errors);
            }
            return this;
        }
        
        protected Response(TResponse response)
        {
            SuccessResult = true;
            Result = response;
        }

        protected Response()
        {
        }

        /// <summary>
        /// Copies the given messages into a new list, so later changes to the caller's list do not
        /// affect this response. A null list makes AddRange throw ArgumentNullException.
        /// </summary>
        protected Response(List<string> errors)
        {
            SuccessResult = false;
            Errors = new List<string>();
            Errors.AddRange(errors);
        }

        public static Response<TResponse> Error(List<string> errors)
        {
            return new Response<TResponse>(errors);
        }

        public static Response<TResponse> Error()
        {
            return new Response<TResponse>(new List<string>());
        }

        public static Response<TResponse> Ok(TResponse response)
        {
            return new Response<TResponse>(response);
        }

        public static Response<TResponse> Error(string error)
        {
            return new Response<TResponse>(new List<string>() { error });
        }

        /// <summary>
        /// Yields SuccessResult false with an empty Errors list, so Success callbacks do not run
        /// and Error callbacks receive no messages.
        /// </summary>
        public static Response<TResponse> Void()
        {
            return new Response<TResponse>();
        }
    }
}
