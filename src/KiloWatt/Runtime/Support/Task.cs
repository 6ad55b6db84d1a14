namespace KiloWatt.Runtime.Support
{
    using System;
    
    /// <summary>
    /// Takes no arguments and returns nothing, so inputs must be captured.
    /// </summary>
    public delegate void TaskFunction();

    /// <summary>
    /// Receives the finished task and an exception.
    /// </summary>
    public delegate void TaskComplete(Task task, Exception error);

    /// <summary>
    /// A unit of work handed to the thread pool.
    /// </summary>
    public class Task
    {
    }
}
