using System;
using System.Threading;

namespace Web.Util.Cache
{
    /// <summary>
    /// A computation that runs once on the thread pool after Begin; Result waits for it and
    /// rethrows its failure.
    /// </summary>
    public class Future<T>
    {
        private readonly Func<T> m_computation;
        private readonly ManualResetEvent m_done = new ManualResetEvent(false);
        private T m_result;
        private Exception m_error;

        public event Action<T> OnComplete;
        public event Action<Exception> OnError;

        public Future(Func<T> computation)
        {
            m_computation = computation;
        }

        public void Begin()
        {
            ThreadPool.QueueUserWorkItem(_ => Run());
        }

        private void Run()
        {
            try
            {
                m_result = m_computation();
                OnComplete?.Invoke(m_result);
            }
            catch (Exception ex)
            {
                m_error = ex;
                OnError?.Invoke(ex);
            }
            finally
            {
                m_done.Set();
            }
        }

        public T Result
        {
            get
            {
                m_done.WaitOne();
                if (m_error != null)
                {
                    throw new InvalidOperationException("The computation failed.", m_error);
                }
                return m_result;
            }
        }
    }
}
