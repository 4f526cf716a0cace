namespace Lotus.Threading
{
	/// <summary>
	/// Represents a thread task to be queued or executed. Contains a task id
	/// that can be used to tell if a task is running, completed, etc.
	/// </summary>
	public struct ThreadTask
	{
		// Used to create the TaskId
		public static int TaskIdCount = 0;

		/// <summary>
		/// default(ThreadTask) has a null task and an id of 0, not -1.
		/// </summary>
		private ThreadTaskDelegate task;
		public ThreadTaskDelegate Task { get { return task; } }

		private TaskFinishedDelegate taskFinished;
		public TaskFinishedDelegate TaskFinished { get { return taskFinished; } }

		private int taskId;
		public int TaskId { get { return taskId; } }

		/// <summary>
		/// None of these constructors changes TaskIdCount; any id comes from the caller.
		/// </summary>
		public ThreadTask(ThreadTaskDelegate task, TaskFinishedDelegate taskFinished, int taskId)
		{
			this.task = task;
			this.taskFinished = taskFinished;
			this.taskId = taskId;
		}

		/// <summary>
		/// An id of -1 marks a task that has no assigned id.
		/// </summary>
		public ThreadTask(ThreadTaskDelegate task, TaskFinishedDelegate taskFinished) :
			this(task, taskFinished, -1)
		{
		}

		/// <summary>
		/// A null TaskFinished means no completion callback.
		/// </summary>
		public ThreadTask(ThreadTaskDelegate task) :
			this(task, null, -1)
		{
		}
	}
}
