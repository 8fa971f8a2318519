/*
 * Custom exception that passes its message and inner exception to System.Exception through the
 * three usual constructors.
 */
using System;

namespace App.Lcp
{
    public class FractionException : Exception
    {
        public FractionException() : base() { }
        public FractionException(string Message) : base(Message) { }
        public FractionException(string Message, Exception InnerException)
            : base(Message, InnerException)
        { }
    }
}
