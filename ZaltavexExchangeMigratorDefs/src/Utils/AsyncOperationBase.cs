/*
 * Runs a subclass's DoOperation either on the calling thread or on a thread-pool thread through a
 * delegate's BeginInvoke, then reports the outcome through an event. On the async path,
 * AsyncOperationCallback ends the call, adds the message of any thrown exception to the shared
 * error list, and posts the completion event. The event goes through the AsyncOperation captured
 * when the call began, so handlers run in that captured synchronization context. One lock object
 * guards event subscription, the start of the call and the callback. SyncOperation skips the lock
 * and raises no event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Remoting.Messaging;
using System.Text;

namespace Zaltavex.ExchangeMigratorDefs.Utils
{
    public abstract class AsyncOperationBase
    {
        #region Protected fields
        protected readonly object m_locker = new object();
        /// <summary>
        /// Nothing here clears m_errors, so messages pile up across runs, and each completion event
        /// copies all of them.
        /// </summary>
        protected List<string> m_errors = new List<string>();
        #endregion

        #region Public fields

        /// <summary>
        /// The base Error and UserState are always null, so errors are reported only through
        /// ErrorMessages.
        /// </summary>
        public class AsyncOperationCompletedEventArgs : AsyncCompletedEventArgs
        {
            private List<string> m_errorMessages = new List<string>();
            public List<string> ErrorMessages
            {
                get
                {
                    return m_errorMessages;
                }
            }
            /// <summary>
            /// Each message is followed by a line terminator, so the single error "x" gives "x"
            /// plus a newline, and an empty list gives an empty string.
            /// </summary>
            public string ErrorsString
            {
                get
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (string item in ErrorMessages)
                    {
                        sb.AppendLine(item);
                    }
                    return sb.ToString();
                }
            }
            public bool ErrorOccured
            {
                get
                {
                    return (m_errorMessages.Count > 0);
                }
            }
            /// <summary>
            /// Chains with null errors, which leaves an empty list, so ErrorOccured is false.
            /// </summary>
            public AsyncOperationCompletedEventArgs(bool cancelled) : this(null, cancelled) { }
            public AsyncOperationCompletedEventArgs(List<string> errors, bool cancelled)
                : base(null, cancelled, null)
            {
                if (errors != null)
                {
                    m_errorMessages.AddRange(errors);
                }
            }
        }

        public delegate void AsyncOperationCompletedEventHandler(object sender, AsyncOperationCompletedEventArgs e);

        /// <summary>
        /// Subscribing and unsubscribing take the same lock that OnAsyncOperationCompleted uses to
        /// read the handler, so neither races with that read.
        /// </summary>
        public event AsyncOperationCompletedEventHandler AsyncOperationCompleted
        {
            add
            {
                lock (Locker)
                {
                    m_asyncOperationCompleted += value;
                }
            }
            remove
            {
                lock (Locker)
                {
                    m_asyncOperationCompleted -= value;
                }
            }
        }

        protected AsyncOperationCompletedEventHandler m_asyncOperationCompleted;

        #endregion

        #region Protected methods
        protected abstract void DoOperation();

        protected object Locker
        {
            get
            {
                return m_locker;
            }
        }

        public List<string> Errors
        {
            get
            {
                return m_errors;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Returns the IAsyncResult at once. CreateOperation(null) captures the caller's current
        /// synchronization context, and the completion event is posted there later.
        /// </summary>
        public virtual IAsyncResult BeginAsyncOperation()
        {
            IAsyncResult result = null;
            lock (Locker)
            {
                //Create async op
                AsyncOperationDelegate caller = new AsyncOperationDelegate(DoOperation);

                //Creates operation
                AsyncOperation async = AsyncOperationManager.CreateOperation(null);

                //Start their call new call back will be called in new thread
                result = caller.BeginInvoke(new AsyncCallback(AsyncOperationCallback), async);
            }
            return result;
        }

        public void SyncOperation()
        {
            DoOperation();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Runs on a worker thread when DoOperation ends; an exception that DoOperation threw, which
        /// EndInvoke rethrows, is added to the errors of the completion event.
        /// </summary>
        protected void AsyncOperationCallback(IAsyncResult asyncResult)
        {
            lock (Locker)
            {
                //Obtain caller
                AsyncOperationDelegate caller = (AsyncOperationDelegate)((AsyncResult)asyncResult).AsyncDelegate;
                //Finish their operation
                try
                {
                    // EndInvoke must run once per BeginInvoke to finish the delegate call.
                    caller.EndInvoke(asyncResult);
                }
                catch (Exception e)
                {
                    m_errors.Add(e.Message);
                }

                // Cancelled is always false, and the args take a copy of m_errors as it stands at
                // this point.
                AsyncOperationCompletedEventArgs args = new AsyncOperationCompletedEventArgs(m_errors, false);

                //Operation in main thread
                AsyncOperation async = (AsyncOperation)asyncResult.AsyncState;
                // PostOperationCompleted ends the AsyncOperation, so each one can post only once.
                // That is why BeginAsyncOperation creates a fresh one for every call.
                async.PostOperationCompleted(delegate (object e)
                {
                    OnAsyncOperationCompleted((AsyncOperationCompletedEventArgs)e);
                }, args);
            }
        }

        /// <summary>
        /// Reads the handler under the lock and invokes it outside the lock. A concurrent
        /// unsubscribe therefore cannot null the handler between the check and the call.
        /// </summary>
        protected void OnAsyncOperationCompleted(AsyncOperationCompletedEventArgs e)
        {
            AsyncOperationCompletedEventHandler handler;
            lock (m_locker)
            {
                handler = m_asyncOperationCompleted;
            }

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected delegate void AsyncOperationDelegate();
        #endregion
    }
}
