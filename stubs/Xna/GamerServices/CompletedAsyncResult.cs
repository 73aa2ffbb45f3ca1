// Stand-in for XNA Framework 3.1: the finished IAsyncResult that Guide and Gamer hand back (no XNA type of its own).
using System;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>An operation that completed during its Begin call, holding its result.</summary>
    internal sealed class CompletedAsyncResult : IAsyncResult
    {
        private object mAsyncState;
        private object mResult;
        private ManualResetEvent mWaitHandle;

        internal CompletedAsyncResult(object result, object asyncState)
        {
            mResult = result;
            mAsyncState = asyncState;
        }

        internal object Result
        {
            get { return mResult; }
        }

        public object AsyncState
        {
            get { return mAsyncState; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                if (mWaitHandle == null)
                    mWaitHandle = new ManualResetEvent(true);
                return mWaitHandle;
            }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }

        /// <summary>Makes the result and runs the callback at once.</summary>
        internal static IAsyncResult Complete(object result, AsyncCallback callback, object asyncState)
        {
            CompletedAsyncResult asyncResult = new CompletedAsyncResult(result, asyncState);
            if (callback != null)
                callback(asyncResult);
            return asyncResult;
        }

        internal static T End<T>(IAsyncResult result)
        {
            CompletedAsyncResult completed = result as CompletedAsyncResult;
            if (completed == null)
                throw new ArgumentException("The IAsyncResult did not come from this operation.", "result");
            return (T)completed.Result;
        }
    }
}
