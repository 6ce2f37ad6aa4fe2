/*
 * Runs a delegate synchronously on a COM+ single-threaded apartment thread and returns its result
 * or rethrows its exception to the caller. RunOnSTAThread wraps the delegate and its arguments in
 * an STACallObject, hands it to an Activity built from the shared STA configuration, and blocks in
 * SynchronousCall while OnCall runs on the STA thread and records the outcome for the caller to
 * read.
 */
using System;
using System.EnterpriseServices;
using Obnevio.DistributedProcessing.Common;

namespace Obnevio.WebAccess.Common
{
   public static class STAInvoker
   {
      #region Members

      /// <summary>
      /// Built once in the static constructor and shared by every call, so each Activity is created
      /// with the STA thread pool option.
      /// </summary>
      private static ServiceConfig _serviceConfig;

      #endregion

      #region Constructor

      static STAInvoker()
      {
         _serviceConfig = new ServiceConfig();
         _serviceConfig.ThreadPool = ThreadPoolOption.STA;
      }

      #endregion

      public static object RunOnSTAThread(STAThreadStart method, object[] parameters)
      {
         Activity activity = new Activity(_serviceConfig);
         STACallObject call = new STACallObject(method, parameters);
         // Blocks until OnCall has finished, so Result and Exception are already set when the next
         // line reads them.
         activity.SynchronousCall(call);

         // An exception caught on the STA thread is raised again here, on the calling thread.
         if (call.Exception != null)
         {
            // Throw the exception on the calling thread
            throw call.Exception;
         }

         return call.Result;
      }

      #region STACallObject

      /// <summary>
      /// Helper class for passing arbitrary delegates to be executed in the STA
      /// </summary>
      private class STACallObject : IServiceCall
      {
         #region Members

         private STAThreadStart _method;
         private object[] _parameters;
         private object _result;
         private Exception _exception;

         #endregion

         #region Constructor

         public STACallObject(STAThreadStart method, object[] parameters)
         {
            _method = method;
            _parameters = parameters;
         }

         #endregion

         #region Properties

         public object Result
         {
            get { return _result; }
         }

         public Exception Exception
         {
            get { return _exception; }
         }

         #endregion

         #region IServiceCall Members

         /// <summary>
         /// Called when the activity is running in the STA context
         /// </summary>
         public void OnCall()
         {
            try
            {
               // Any exception is caught and stored rather than left to escape on the STA thread,
               // so RunOnSTAThread can rethrow it.
               _result = _method.Invoke(_parameters);
            }
            catch (Exception e)
            {
               _exception = e;
            }
         }

         #endregion
      }

      #endregion
   }
}
