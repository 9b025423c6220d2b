// Stand-in helper for the XNA 4 Begin*/End* calls (StorageDevice, NetworkSession,
// AvatarDescription): every operation completes at once, on the caller's thread.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework
{
    internal sealed class StubAsyncResult : IAsyncResult
    {
        readonly ManualResetEvent waitHandle = new ManualResetEvent(true);

        public object AsyncState { get; private set; }
        public WaitHandle AsyncWaitHandle { get { return waitHandle; } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }

        internal object Result;
        internal Exception Error;
        internal bool Ended;

        StubAsyncResult(object state)
        {
            AsyncState = state;
        }

        internal static IAsyncResult Run(Func<object> work, AsyncCallback callback, object state)
        {
            StubAsyncResult result = new StubAsyncResult(state);
            try
            {
                result.Result = work();
            }
            catch (Exception e)
            {
                result.Error = e;
            }
            // The callback runs inside the Begin call, before the result is returned to the
            // caller, whereas XNA's Begin calls return first and invoke the callback later, once
            // the operation finishes.
            if (callback != null)
                callback(result);
            return result;
        }

        internal static T End<T>(IAsyncResult asyncResult)
        {
            StubAsyncResult result = asyncResult as StubAsyncResult;
            if (result == null)
                throw new ArgumentException("The IAsyncResult was not returned by the matching Begin call.", "asyncResult");
            result.Ended = true;
            if (result.Error != null)
                throw result.Error;
            return (T)result.Result;
        }
    }
}
