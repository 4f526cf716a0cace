//Project: Lotus
//File: ThreadTaskDelegates.cs

namespace Lotus.Threading
{
    /// <summary>
    /// This delegate defines a routine which each live Task in the TaskManager associates with.  In other words, behind the scenes of each Task object sits a routine in this delegate signature. This routine is what actually gets executed by Threads in the TaskManager.
    /// </summary>
    public delegate void ThreadTaskDelegate();


    /// <summary>
    /// This delegate defines a routine which each live Task in the TaskManager places on an event upon completing a task.  The routine is called by the thread that actually executed the Task once it finishes its job.  You may use this routine to perform whatever operations you need upon a Task officially finishing.
    /// </summary>
    public delegate void TaskFinishedDelegate(int taskId);

}
