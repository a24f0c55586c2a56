/*
 * Runs an action through a data portal in three stages. First it queues the action. Then, on a
 * shared abortable thread pool, it starts one worker that polls the execution status and passes it
 * to the caller's callback, and a second worker that runs the execution and stores its result. The
 * calling thread blocks until that result is stored, cancels the poller, and turns any exception
 * found in the queue, execution or action results into an ExceptionFramework. The portal and pool
 * are static and created lazily, so every call, every worker and CancelAction share them. Each
 * work item is tied to its result by a Guid converted to a string.
 */
using System;
using System.Collections;
using System.Net;
using System.Threading;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFramework.Common.AbortableThreadPools;
using OlapFramework.Olap.Attributes;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.DataPortal.Results;
using OlapFramework.Olap.LocalCubes.Generation.Configuration;

namespace OlapFramework.Olap.MDX
{
    [OlapDataPortal("Default")]
    public static class ActionExecutor
    {
        /// <summary>
        /// Дата-портал
        /// </summary>
        [NonSerialized]
        static OlapDataPortalBase FDataPortal;
        /// <summary>
        /// Пул потоков, на котором выполняется действие и опрашивается статус его выполнения
        /// </summary>
        [NonSerialized]
        static AbortableThreadPool FThreadPool;

        /// <summary>
        /// Creates the portal from this class's type through the factory on first use and returns
        /// the cached instance afterwards. The calling thread and both pool workers all obtain the
        /// portal here.
        /// </summary>
        static OlapDataPortalBase DataPortalGet()
        {
            if (FDataPortal == null)
            {
                FDataPortal = OlapDataPortalFactory.OlapDataPortalCreate(typeof(ActionExecutor));
            }
            return FDataPortal;
        }

        /// <summary>
        /// Reads the field into a local first, so the method returns the instance it checked or
        /// just created even if the field is assigned again in between.
        /// </summary>
        static AbortableThreadPool ThreadPoolGet()
        {
            AbortableThreadPool lLocalPool = FThreadPool;
            if (lLocalPool == null)
                FThreadPool = lLocalPool = new AbortableThreadPool();
            return lLocalPool;
        }

        /// <summary>
        /// Sends the action to the portal's ExecutionCancel. An exception reported in the result is
        /// thrown inside the try and then wrapped again by the catch, so the caller receives two
        /// nested ExceptionFramework layers with the same message.
        /// </summary>
        public static void CancelAction(ActionBase aAction)
        {
            try
            {
                // Отменяем запрос
                OlapDataPortalBase lDataPortal = DataPortalGet();
                OlapDataPortalParameterAction lParameter = new OlapDataPortalParameterAction();
                lParameter.Action = aAction;
                OlapFramework.Olap.DataPortal.Results.ActionCancelResult lActionResult = lDataPortal.ExecutionCancel(lParameter);
                // Проверяем на исключение
                if (lActionResult.Exception != null)
                    throw new ExceptionFramework("Exception occurs while canceling request", lActionResult.Exception);
            }
            catch (Exception lException)
            {
                throw new ExceptionFramework("Exception occurs while canceling request", lException);
            }

        }

        /// <summary>
        /// The workers operate on lQueueResult.Action, the action returned by queueing, and the
        /// method returns the Action from the execution result, so callers should use the return
        /// value rather than aAction. The callback may be null, because StatusReporter checks it
        /// before invoking.
        /// </summary>
        public static ActionBase ExecuteAction(ActionBase aAction, ActionExecutionCallback OnActionExecutionCallback)
        {
            // Идентификаторы
            Guid lReporterThreadID = Guid.Empty;
            // Both IDs stay Guid.Empty until their worker is queued. The outer catch relies on
            // this to cancel only the workers that were actually started.
            Guid lExecutionThreadID = Guid.Empty;
            // Результат выполнения
            ActionResultExec lExecutionResult = null;
            // Результат Queue
            ActionQueueResult lQueueResult = null;
            try
            {
                try
                {
                    // Дата-Портал
                    OlapDataPortalBase lDataPortal = DataPortalGet();

                    // Сам запрос
                    OlapDataPortalParameterAction lActionParameterQueue = new OlapDataPortalParameterAction();
                    lActionParameterQueue.Action = aAction;
                    lActionParameterQueue.IsSecurity = false;
                    // Ставим в очередь
                    lQueueResult = lDataPortal.ActionExecuteQueue(lActionParameterQueue);
                }
                catch (Exception lException)
                {
                    // Wraps only failures thrown by the portal call itself. An exception the
                    // portal reports inside the returned result is checked separately right below.
                    throw new ExceptionFramework("Exception during Queue occured", lException);
                }

                // Проверяем на исключение
                if (lQueueResult.Exception != null)
                    throw new ExceptionFramework("Exception occurs while executing Action", lQueueResult.Exception);
                // Проверяем на занятость
                if (lQueueResult.RequestInfo.ServerBusy)
                    throw new ExceptionFramework("Server is busy.", new WebException("Server is busy."));

                //Подписываемся на событие
                lReporterThreadID = Guid.NewGuid();
                // The reporter is queued before the executor, so status callbacks can start while
                // execution runs. Its Guid string is both the pool key and the ReportParameter ID
                // that the worker uses to store a failure.
                ThreadPoolGet().QueueUserWorkItem(new WaitCallback(StatusReporter),
                    new ReportParameter(lReporterThreadID, lQueueResult.Action, OnActionExecutionCallback), lReporterThreadID.ToString());

                //Выполняем запрос
                lExecutionThreadID = Guid.NewGuid();
                // WaitOne has no timeout, so this thread stays blocked until Executor calls
                // ResultSet under the same key. Executor does this on success and on any non-abort
                // failure, always storing an ActionResultExec, which makes the cast that follows
                // valid.
                ThreadPoolGet().QueueUserWorkItem(new WaitCallback(Executor), new ExecutionParameter(lExecutionThreadID, lQueueResult.Action), lExecutionThreadID.ToString());
                ThreadPoolGet().ResultWaitHandleGet(lExecutionThreadID.ToString()).WaitOne();
                lExecutionResult = (ActionResultExec)ThreadPoolGet().ResultGet(lExecutionThreadID.ToString());
                //Отписываемся от потока событий
                ThreadPoolGet().Cancel(lReporterThreadID.ToString());
                // Результат
                if (lExecutionResult.Exception != null)
                    throw new ExceptionFramework("Exception occurs while executing action", lExecutionResult.Exception);
                else if (lExecutionResult.ActionResult.Exception != null)
                    throw new ExceptionFramework("Exception occurs while executing action", lExecutionResult.ActionResult.Exception);
            }
            catch (Exception exc)
            {
                // Searches the whole inner-exception chain for a ThreadAbortException. If the
                // calling thread is being aborted, both started workers are cancelled so that
                // polling and execution do not outlive the caller. In every case the original
                // exception is rethrown with `throw;`, which keeps its stack trace.
                ThreadAbortException lThreadAbortExc =
                ExceptionUtils.InnerFindFirst(exc, typeof(ThreadAbortException))
                     as ThreadAbortException;
                if (lThreadAbortExc != null)
                {
                    if (lReporterThreadID != Guid.Empty)
                        ThreadPoolGet().Cancel(lReporterThreadID.ToString());
                    if (lExecutionThreadID != Guid.Empty)
                        ThreadPoolGet().Cancel(lExecutionThreadID.ToString());
                }
                throw;
            }
            // Проверка на исключение - если оно было, его и возвращаем
            if (lExecutionResult.Exception != null)
                throw new ExceptionFramework("Exception occurs while executing Action", lExecutionResult.Exception);
            // Если все закончилось без проблем - возвращаем результат
            return lExecutionResult.ActionResult.Action;
        }

        /// <summary>
        /// The loop can end only through an exception. An abort, triggered when ExecuteAction
        /// cancels this work item, is swallowed silently. Any other failure is stored under the
        /// reporter's key as a ReporterResult and stops status callbacks, while the execution
        /// worker keeps running.
        /// </summary>
        static void StatusReporter(object aTag)
        {
            ReportParameter lReportParameter = (ReportParameter)aTag;
            try
            {
                //сам статус репортер не умеет "протестить" abort (приостановить его на некоторе время), поэтому оставляем цикл и завершаем его исключением
                //главное, чтобы абстрактный тред-пул был реализован таким образом, что результат выполнения будет получен
                //только если поток будет корректно отменен, за счет чего status reporter не будет вызываться после того, как он уже завершился
                while (true)
                {
                    // Дата-портал
                    OlapDataPortalBase lDataPortal = DataPortalGet();

                    // Параметр запроса
                    OlapDataPortalParameterAction lParameter = new OlapDataPortalParameterAction();
                    lParameter.Action = lReportParameter.Action;
                    // Получаем статус
                    ActionExecutionStatusResult lResult = lDataPortal.ExecutionStatusGet(lParameter);

                    // Если зарегистрирован колбэк - посылаем событие
                    if (lReportParameter.ReportDelegate != null)
                        lReportParameter.ReportDelegate(lResult.Status, lResult.ExecutionStatus);

                    // The first status is reported immediately, and the worker then waits five
                    // seconds before each following poll.
                    Thread.Sleep(TimeSpan.FromSeconds(5));
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception exc)
            {
                ThreadPoolGet().ResultSet(lReportParameter.ID, new ReporterResult(exc));
            }
        }

        #region Executor
        /// <summary>
        /// Calls the portal's ActionExecuteEnd and stores the outcome under the executor's key as
        /// an ActionResultExec. On success it holds the ActionResult, and on a non-abort failure it
        /// holds the exception. On abort nothing is stored.
        /// </summary>
        static void Executor(object aTag)
        {
            ExecutionParameter lActionParameter = (ExecutionParameter)aTag;
            try
            {
                // Дата-Портал
                OlapDataPortalBase lDataPortal = DataPortalGet();

                // Выполняем запрос
                OlapDataPortalParameterAction lParameterExec = new OlapDataPortalParameterAction();
                lParameterExec.Action = lActionParameter.Action;
                ActionResult lActionResult = lDataPortal.ActionExecuteEnd(lParameterExec);
                ActionResultExec lResultExec = new ActionResultExec();
                lResultExec.SetActionResult(lActionResult);
                ThreadPoolGet().ResultSet(lActionParameter.ID, lResultExec);
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception exc)
            {
                ThreadPoolGet().ResultSet(lActionParameter.ID, new ActionResultExec(exc));
            }
        }
        #endregion

        #region Internal classes
        /// <summary>
        /// Carries the callback and the queued action to StatusReporter. The base ID is the same
        /// Guid string used as the pool key.
        /// </summary>
        private sealed class ReportParameter : ThreadParameter
        {
            ActionBase FAction;
            ActionExecutionCallback FReportDelegate;

            public ReportParameter(Guid aID, ActionBase aReportAction, ActionExecutionCallback aReportDelegate)
                : base(aID.ToString())
            {
                FAction = aReportAction;
                FReportDelegate = aReportDelegate;
            }

            public ActionBase Action
            {
                get { return FAction; }
            }

            public ActionExecutionCallback ReportDelegate
            {
                get { return FReportDelegate; }
            }
        }

        private sealed class ReporterResult : ThreadResult
        {
            public ReporterResult(Exception aException)
                : base(aException)
            { }
        }

        private sealed class ExecutionParameter : ThreadParameter
        {
            ActionBase FAction;

            public ExecutionParameter(Guid aID, ActionBase aParameter)
                : base(aID.ToString())
            {
                FAction = aParameter;
            }

            public ActionBase Action
            {
                get { return FAction; }
            }
        }

        /// <summary>
        /// A failure can appear in two places: the worker's own exception passed to the
        /// constructor, or an exception reported by the portal inside ActionResult. ExecuteAction
        /// checks both, in that order.
        /// </summary>
        private sealed class ActionResultExec : ThreadResult
        {
            ActionResult FActionResult;

            public ActionResultExec()
            { }

            public ActionResultExec(Exception exc)
                :base(exc)
            {  }

            public ActionResult ActionResult
            {
                get { return FActionResult; }
            }

            public void SetActionResult(ActionResult aActionResult)
            {
                FActionResult = aActionResult;
            }
            
        }
        #endregion
    }
}
