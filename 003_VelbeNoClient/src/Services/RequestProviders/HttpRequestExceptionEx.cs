/*
 * Extends HttpRequestException so the HTTP status code travels with the error; the two shorter
 * constructors chain into the three-argument one, passing null for any message or inner exception
 * they lack.
 */
using System;
using System.Net;
using System.Net.Http;

namespace VelbeNo.Client.Services.RequestProviders
{
    public class HttpRequestExceptionEx : HttpRequestException
    {
        public HttpStatusCode HttpCode { get; }

        public HttpRequestExceptionEx(HttpStatusCode code) : this(code, null, null)
        {
        }

        public HttpRequestExceptionEx(HttpStatusCode code, string message) : this(code, message, null)
        {
        }

        public HttpRequestExceptionEx(HttpStatusCode code, string message, Exception inner)
            : base(message, inner)
        {
            this.HttpCode = code;
        }
    }
}
