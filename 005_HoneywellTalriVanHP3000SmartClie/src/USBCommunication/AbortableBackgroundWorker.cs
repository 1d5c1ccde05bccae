/*
 * Runs BackgroundWorker work on a thread that Abort can stop from outside, ending the work as
 * cancelled instead of killing the thread; OnDoWork records the running thread for Abort.
 */
using System.ComponentModel;
using System.Threading;

namespace Honeywell.TalriVan.HP3000SmartClient.USBCommunication
{
    public class AbortableBackgroundWorker : BackgroundWorker
    {
        private System.Threading.Thread _workerThread;

        protected override void
        OnDoWork(DoWorkEventArgs e)
        {
            _workerThread = Thread.CurrentThread;
            try
            {
                base.OnDoWork(e);
            }
            catch (ThreadAbortException)
            {
                e.Cancel = true;
                // Without ResetAbort the exception rethrows at the catch's end; resetting lets the
                // worker finish normally with Cancel set.
                Thread.ResetAbort();
            }
            finally
            {
                // The pool thread goes on to other work, which a later Abort must not reach.
                _workerThread = null;
            }
        }

        public void Abort()
        {
            if (_workerThread != null)
            {
                _workerThread.Abort();
                _workerThread = null;
            }
        }
    }
}
