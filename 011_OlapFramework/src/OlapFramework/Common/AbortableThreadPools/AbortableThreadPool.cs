#region

using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;
using FrameworkBase.Data;

#endregion

namespace OlapFramework.Common.AbortableThreadPools
{
	/// <summary>
	/// Вспомогательный класс. Хранит результат асинхронного вызова.
	/// </summary>
	[Serializable]
	public class ThreadResult : XmlSerializableBase
	{
		/// <summary>
		/// Default state is neither failed nor aborted. Cancel uses ThreadResult(true) to mark a
		/// request that was removed from the queue or aborted.
		/// </summary>
		private Exception _Exception;
		private bool _IsAborted;

		/// <summary>
		/// Конструктор. Инициализирует свойства по умолчанию.
		/// </summary>
		public ThreadResult()
		{
		}

		/// <summary>
		/// Конструктор. Инициализирует свойства по умолчанию.
		/// </summary>
		/// <param name="aIsAborted">Признак аборта</param>
		public ThreadResult(bool aIsAborted)
		{
			this._IsAborted = aIsAborted;
		}

		/// <summary>
		/// Конструктор. Инициализирует свойства по умолчанию.
		/// </summary>
		/// <param name="aException">Экземпляр класса Exception</param>
		public ThreadResult(Exception aException)
		{
			this._Exception = aException;
		}

		/// <summary>
		/// Свойство. Получает экземпляр возникшего Exception'а во вромя выполнения потока.
		/// </summary>
		public Exception Exception
		{
			get { return this._Exception; }
		}

		/// <summary>
		/// Свойство. В случае отмены получает признак аборта выполнения потока.
		/// </summary>
		public bool IsAborted
		{
			get { return this._IsAborted; }
		}
	}

	/// <summary>
	/// Вспомогательный класс. Служит для передачи параметров в поток.
	/// </summary>
	public class ThreadParameter
	{
		private System.Data.IDbCommand _Command;
		private string _ID;
		private WindowsIdentity _Identity;

		/// <summary>
		/// Конструктор. Инициализирует свойства по умолчанию.
		/// </summary>
		/// <param name="aID">ID выполняемого запроса</param>
		public ThreadParameter(string aID)
		{
			// The identity is taken from the thread that builds the parameter, so create it on the
			// requesting thread before queueing.
			this._Identity = WindowsIdentity.GetCurrent();
			this._ID = aID;
		}

		/// <summary>
		/// Свойство. Получает и устанавливает команду, выполняемую в потоке.
		/// </summary>
		public System.Data.IDbCommand Command
		{
			get { return this._Command; }
			set { this._Command = value; }
		}

		/// <summary>
		/// Свойство. Получает ID выполняемого запроса.
		/// </summary>
		public string ID
		{
			get { return this._ID; }
		}

		/// <summary>
		/// Свойство. Получает Identity вызвавшего потока для использования в выполняемом потоке.
		/// </summary>
		public WindowsIdentity Identity
		{
			get { return this._Identity; }
		}

		/// <summary>
		/// Метод. В случае необходимости отменить выполнение запроса необходимо переопределить и реализовать необходимый код.
		/// </summary>
		protected internal virtual void Cancel()
		{
		}
	}

	/// <summary>
	/// Вспомогательный класс. Описывает объект в очереди потоков на выполнение.
	/// </summary>
	public sealed class WorkItem
	{
		/// <summary>
		/// WorkItem does not override equality, so the queue search and the _Threads dictionary
		/// match items by reference. Two items with the same ID are separate entries.
		/// </summary>
		private string _ID;
		private System.Threading.ExecutionContext _ExecutionContext;
		private WaitCallback _CallBack;
		private ThreadParameter _State;

		/// <summary>
		/// Конструктор. Инициализирует свойства по умолчанию.
		/// </summary>
		/// <param name="aCallBack">Делегат выполняемого метода</param>
		/// <param name="aExecutionContext">Объект System.Threading.ExecutionContext</param>
		/// <param name="aState">Объект, добавляемый к выполнящемуся потоку</param>
		/// <param name="aID">Уникальный идентификатор объекта в очереди потоков на выполнение</param>
		public WorkItem(WaitCallback aCallBack, System.Threading.ExecutionContext aExecutionContext,
		                ThreadParameter aState, string aID)
		{
			this._CallBack = aCallBack;
			this._ExecutionContext = aExecutionContext;
			this._ID = aID;
			this._State = aState;
		}

		/// <summary>
		/// Свойство. Делегат выполняемого метода.
		/// </summary>
		public WaitCallback CallBack
		{
			get { return this._CallBack; }
		}

		/// <summary>
		/// Свойство. Получает ссылку на объект System.Threading.ExecutionContext
		/// </summary>
		public System.Threading.ExecutionContext ExecutionContext
		{
			get { return this._ExecutionContext; }
		}

		/// <summary>
		/// Свойство. Получает идентификатор объекта в очереди потоков на выполнение.
		/// </summary>
		public string ID
		{
			get { return this._ID; }
		}

		/// <summary>
		/// Свойство. Получает ссылку на объект, добавляющийся к выполнящемуся потоку
		/// </summary>
		public ThreadParameter State
		{
			get { return this._State; }
		}
	}

	/// <summary>
	/// Объект осуществляет управление асинхронным выполнением запросов в базы данных
	/// </summary>
	public partial class AbortableThreadPool
	{
		/// <summary>
		/// From queueing until it finishes, an item is in _Queue or in _Threads, never both, and
		/// moves between them only under the _Queue lock. _ResultWaitHandlers and _Results are
		/// guarded by the _Results lock and keyed by request ID.
		/// </summary>
		private readonly LinkedList<WorkItem> _Queue = new LinkedList<WorkItem>();
		private readonly Dictionary<WorkItem, System.Threading.Thread> _Threads = new Dictionary<WorkItem, Thread>();
		private readonly Dictionary<string, ManualResetEvent> _ResultWaitHandlers = new Dictionary<string, ManualResetEvent>();
		private readonly Dictionary<string, ThreadResult> _Results = new Dictionary<string, ThreadResult>();

		/// <summary>
		/// Конструктор. Инициализирует свойства по умолчанию.
		/// </summary>
		public AbortableThreadPool()
		{
		}

		/// <summary>
		/// Делегат выполняемого метода с необходимым перехватом Exception'ов.
		/// </summary>
		/// <param name="aState">Ссылка на объект класса ThreadParameter</param>
		private void ThreadExecutionProcedure(object aState)
		{
			WorkItem lWorkItem = null;
			try
			{
				// Each pool callback takes whichever item is first in the queue, not a particular
				// one. One callback is queued per QueueUserWorkItem call, so after Cancel removes
				// a queued item one callback finds the queue empty and returns. Dequeue and
				// registration in _Threads share one lock, so StatusGet and Cancel never see the
				// item in neither collection.
				lock (this._Queue)
				{
					if (this._Queue.Count > 0)
					{
						lWorkItem = this._Queue.First.Value;
						this._Queue.RemoveFirst();
					}

					if (lWorkItem == null)
						return;

					// Регистрируем объект асинхронного выполнения
					this._Threads.Add(lWorkItem, Thread.CurrentThread);
				}
				ContextCallback lContext = new ContextCallback(delegate(Object aCallBackState) { lWorkItem.CallBack(lWorkItem.State); });
				// Runs the callback inside the execution context captured on the calling thread by
				// QueueUserWorkItem.
				ExecutionContext.Run(lWorkItem.ExecutionContext, lContext, null);
			}
			catch (Exception lException)
			{
				// Stored while the item is still registered in _Threads, so ResultSet keeps it.
				if (lWorkItem != null)
					this.ResultSet(lWorkItem.ID, new ThreadResult(lException));
			}
			finally
			{
				// Runs also when the callback throws or the thread is aborted. If Cancel already
				// removed the entry before aborting, Remove finds nothing.
				lock (this._Queue)
				{
					// Удаляем объект асинхронного выполнения из списка
					if (lWorkItem != null)
						this._Threads.Remove(lWorkItem);
				}
			}
		}

		/// <summary>
		/// Метод. Отменяет выполнения запроса в очереди
		/// </summary>
		/// <param name="aID">ID запроса</param>
		/// <returns>Если операция прервана с помощью Abort, будет возвращено WorkItemStatus.wisAborted</returns>
		public WorkItemStatus Cancel(string aID)
		{
			WorkItem lItem = this.WorkItemByIDFind(aID);
			// An ID with no matching item is reported as already completed.
			return (lItem != null) ? this.Cancel(lItem, true) : WorkItemStatus.wisCompleted;
		}

		/// <summary>
		/// Метод. Отменяет выполнения запроса в очереди
		/// </summary>
		/// <param name="aItem">Объект в очереди</param>
		/// <param name="aAllowAbort">Разрешить прерывания выполнения потока в случае его запуска</param>
		/// <returns>Если операция прервана с помощью Abort, будет возвращено WorkItemStatus.wisAborted</returns>
		public WorkItemStatus Cancel(WorkItem aItem, bool aAllowAbort)
		{
			Thread lThread;
			// ResultSet is called while this lock is held, so the lock order here is _Queue, then
			// _Results.
			lock (this._Queue)
			{
				LinkedListNode<WorkItem> lNode = this._Queue.Find(aItem);
				if (lNode != null)
				{
					// The abort result is recorded before the node is removed. ResultSet stores a
					// result only while WorkItemByIDFind returns an item for the ID. Returning
					// wisQueued means the callback will never run.
					this.ResultSet(aItem.ID, new ThreadResult(true));
					this._Queue.Remove(lNode);
					return WorkItemStatus.wisQueued;
				}

				if (this._Threads.ContainsKey(aItem))
				{
					if (aAllowAbort)
					{
						this.ResultSet(aItem.ID, new ThreadResult(true));
						// Gives an override of ThreadParameter.Cancel the chance to stop the
						// running command before the thread is aborted.
						if (aItem.State != null)
							aItem.State.Cancel();

						lThread = this._Threads[aItem];

						// Removed before Abort, so the worker's finally block finds no entry to
						// remove.
						this._Threads.Remove(aItem);
						lThread.Abort();
						return WorkItemStatus.wisAborted;
					}
					// Abort not allowed: the item keeps running and nothing is changed.
					return WorkItemStatus.wisExecuting;
				}

				return WorkItemStatus.wisCompleted;
			}
		}

		/// <summary>
		/// Finds the queued or running item with the given ID, or null.
		/// </summary>
		private WorkItem WorkItemByIDFind(string aID)
		{
			lock (this._Queue)
			{
				foreach (WorkItem lItem in this._Queue)
					if (lItem.ID == aID)
						return lItem;
				foreach (WorkItem lItem in this._Threads.Keys)
					if (lItem.ID == aID)
						return lItem;
			}
			return null;
		}

		/// <summary>
		/// Метод. Возвращает объект ожидания результата обработки запроса.
		/// </summary>
		/// <param name="aID">ID запроса</param>
		public WaitHandle ResultWaitHandleGet(string aID)
		{
			lock (this._Results)
			{
				// Throws KeyNotFoundException for an ID that was never queued or whose handle
				// ResultGet already removed.
				return this._ResultWaitHandlers[aID];
			}
		}

		/// <summary>
		/// Метод. Возвращает результат обработки запроса.
		/// </summary>
		/// <param name="aID">ID запроса</param>
		public ThreadResult ResultGet(string aID)
		{
			// Taking a result removes both the result and its wait handle, so a second call for
			// the same ID returns null.
			ThreadResult lResult = null;
			lock (this._Results)
			{
				if (this._Results.ContainsKey(aID))
				{
					lResult = this._Results[aID];
					this._Results.Remove(aID);
				}
				if (this._ResultWaitHandlers.ContainsKey(aID))
				{
					this._ResultWaitHandlers.Remove(aID);
				}
			}
			return lResult;
		}

		/// <summary>
		/// Метод. Регистрирует результат обработки запроса (в случае необходимости устанавливает сигнал об окончании обработки).
		/// </summary>
		/// <param name="aID">ID запроса</param>
		/// <param name="aResult">Результат обработки запроса</param>
		public void ResultSet(string aID, ThreadResult aResult)
		{
			lock (this._Results)
			{
				// The first stored result for an ID wins, and later calls do not replace it. This
				// covers a call from a callback that was already cancelled.
				if (!this._Results.ContainsKey(aID) && this.WorkItemByIDFind(aID) != null)
				{
					this._Results.Add(aID, aResult);
				}
				// The handle is signalled even when no result was stored.
				if (this._ResultWaitHandlers.ContainsKey(aID))
				{
					this._ResultWaitHandlers[aID].Set();
				}
			}
		}

		/// <summary>
		/// Метод. Возвращает состояние обработки запроса.
		/// </summary>
		/// <param name="aID">ID запроса</param>
		/// <returns>Значения перечисления WorkItemStatus</returns>
		public WorkItemStatus StatusGet(string aID)
		{
			WorkItem lItem = this.WorkItemByIDFind(aID);
			return (lItem != null) ? this.StatusGet(lItem) : WorkItemStatus.wisCompleted;
		}

		/// <summary>
		/// Метод. Возвращает состояние обработки запроса.
		/// </summary>
		/// <param name="aItem">Объект в очереди</param>
		/// <returns>Значения перечисления WorkItemStatus</returns>
		public WorkItemStatus StatusGet(WorkItem aItem)
		{
			lock (this._Queue)
			{
				LinkedListNode<WorkItem> lNode = this._Queue.Find(aItem);
				if (lNode != null)
					return WorkItemStatus.wisQueued;
				return this._Threads.ContainsKey(aItem) ? WorkItemStatus.wisExecuting : WorkItemStatus.wisCompleted;
			}
		}

		/// <summary>
		/// Метод. Помещает метод в очередь потоков на выполнение. 
		/// Если в очереди уже есть запрос с таким идентификатором, то переписывает объект ManualResetEvent, отдаваемый методом ResultWaitHandleGet().
		/// </summary>
		/// <param name="aCallBack">Делегат для добавляемого метода</param>
		/// <param name="aState">Объект, добавляемый к выполняющемуся потоку</param>
		/// <param name="aID">Уникальный идентификатор запроса на выполнение</param>
		/// <returns>Ссылку на помещённый в очередь объект WorkItem</returns>
		public WorkItem QueueUserWorkItem(WaitCallback aCallBack, ThreadParameter aState, string aID)
		{
			System.Threading.ExecutionContext lExecutionContext = System.Threading.ExecutionContext.Capture();

			WorkItem lWorkItem = new WorkItem(aCallBack, lExecutionContext, aState, aID);
			lock (this._Queue)
			{
				this._Queue.AddLast(lWorkItem);
			}

			lock (this._Results)
			{
				// Re-queueing an existing ID reuses its event and resets it, so waiters block
				// again until the new request signals.
				if (this._ResultWaitHandlers.ContainsKey(aID))
				{
					this._ResultWaitHandlers[aID].Reset();
				}
				else
				{
					this._ResultWaitHandlers.Add(aID, new ManualResetEvent(false));
				}
			}
			// Queued last, so the item and its wait handle both exist before any pool thread can
			// pick the work up.
			ThreadPool.QueueUserWorkItem(new WaitCallback(this.ThreadExecutionProcedure));
			return lWorkItem;
		}
	}
}
