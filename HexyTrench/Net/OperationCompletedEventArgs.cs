#region Using Statements
using System;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// Event arguments for NetworkBusyScreen.OperationCompleted: the finished asynchronous
    /// operation, ready for its matching End call.
    /// </summary>
    public class OperationCompletedEventArgs : EventArgs
    {
        IAsyncResult asyncResult;

        public OperationCompletedEventArgs(IAsyncResult asyncResult)
        {
            this.asyncResult = asyncResult;
        }

        public IAsyncResult AsyncResult
        {
            get { return asyncResult; }
            set { asyncResult = value; }
        }
    }
}
