/*
 * An Exception that adds only a constructor taking a message.
 */
using System;

namespace GoogleConnect.Helper
{
    public class GoogleDelegatorException : Exception
    {
        public GoogleDelegatorException(string message)
            : base(message)
        {
        }
    }
}
