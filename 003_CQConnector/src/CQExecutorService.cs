/*
 * Wraps a fixed-size Java thread pool as an ExecutorService and adds task-status bookkeeping
 * around it. Every ExecutorService method forwards unchanged to the wrapped pool, which exists
 * only after initCQExecutor has been called. The status methods forward to one CQErrorHandling
 * held in a static field, so every instance reads and writes the same flag, messages, missing-file
 * list and counters. Some of these calls also take a nodeLocalPath. A caller creates the service,
 * calls initCQExecutor, submits work, records outcomes through the status methods, then reads them
 * back and shuts the pool down.
 */
using IKVM.Attributes;
using IKVM.Runtime;
using java.lang;
using java.util;
using java.util.concurrent;

[Implements(new[] { "java.util.concurrent.ExecutorService" })]
public class CQExecutorService : Object, ExecutorService
{
    // Stays null until initCQExecutor runs, so any forwarded ExecutorService call made before then
    // throws NullPointerException.
    private ExecutorService target;

    // Static, so it is shared by all instances and by every thread that reports through any of
    // them.
    private static CQErrorHandling taskStatus;

    [LineNumberTable(new byte[] { 36, 106 })]
    public virtual void InitTaskStatus()
    {
        taskStatus.Initialize();
    }

    [LineNumberTable(13)]
    static CQExecutorService()
    {
        taskStatus = new CQErrorHandling();
    }

    [LineNumberTable(new byte[] { 159, 157, 136, 102 })]
    public CQExecutorService()
        : base()
    {
        // Each new instance calls Initialize on the shared status object, which also affects state
        // other instances are still reading.
        this.InitTaskStatus();
    }

    [LineNumberTable(new byte[] { 159, 164, 112 })]
    public virtual void initCQExecutor()
    {
        // newFixedThreadPool throws IllegalArgumentException if MYTHREADS is zero or less; tasks
        // beyond MYTHREADS wait in the pool's queue until a thread frees up. Calling this again
        // points target at a new pool, and the earlier pool is not shut down here.
        this.target = Executors.newFixedThreadPool(CQConnectorInterface.MYTHREADS);
    }

    [LineNumberTable(new byte[] { 159, 168, 108 })]
    public virtual void execute(Runnable command)
    {
        this.target.execute(command);
    }

    [Throws(new[] { "java.lang.InterruptedException" })]
    [LineNumberTable(31)]
    public virtual bool awaitTermination(long timeout, TimeUnit unit)
    {
        // Only meaningful after shutdown or shutdownNow; it returns false if the timeout passes
        // before all tasks finish.
        return this.target.awaitTermination(timeout, unit);
    }

    [Throws(new[] { "java.lang.InterruptedException" })]
    [Signature("<T:Ljava/lang/Object;>(Ljava/util/Collection<+Ljava/util/concurrent/Callable<TT;>;>;)Ljava/util/List<Ljava/util/concurrent/Future<TT;>;>;")]
    [LineNumberTable(36)]
    public virtual List invokeAll(Collection tasks)
    {
        return this.target.invokeAll(tasks);
    }

    [Signature("<T:Ljava/lang/Object;>(Ljava/util/Collection<+Ljava/util/concurrent/Callable<TT;>;>;JLjava/util/concurrent/TimeUnit;)Ljava/util/List<Ljava/util/concurrent/Future<TT;>;>;")]
    [Throws(new[] { "java.lang.InterruptedException" })]
    [LineNumberTable(42)]
    public virtual List invokeAll(Collection tasks, long timeout, TimeUnit unit)
    {
        return this.target.invokeAll(tasks, timeout, unit);
    }

    [Signature("<T:Ljava/lang/Object;>(Ljava/util/Collection<+Ljava/util/concurrent/Callable<TT;>;>;)TT;")]
    [Throws(new[] { "java.lang.InterruptedException", "java.util.concurrent.ExecutionException" })]
    [LineNumberTable(47)]
    public virtual object invokeAny(Collection tasks)
    {
        return this.target.invokeAny(tasks);
    }

    [Throws(new[] { "java.lang.InterruptedException", "java.util.concurrent.ExecutionException", "java.util.concurrent.TimeoutException" })]
    [Signature("<T:Ljava/lang/Object;>(Ljava/util/Collection<+Ljava/util/concurrent/Callable<TT;>;>;JLjava/util/concurrent/TimeUnit;)TT;")]
    [LineNumberTable(53)]
    public virtual object invokeAny(Collection tasks, long timeout, TimeUnit unit)
    {
        return this.target.invokeAny(tasks, timeout, unit);
    }

    [LineNumberTable(57)]
    public virtual bool isShutdown()
    {
        return this.target.isShutdown();
    }

    [LineNumberTable(61)]
    public virtual bool isTerminated()
    {
        return this.target.isTerminated();
    }

    [LineNumberTable(new byte[] { 15, 107 })]
    public virtual void shutdown()
    {
        // Tasks already submitted still run, but new submissions are rejected.
        this.target.shutdown();
    }

    [Signature("()Ljava/util/List<Ljava/lang/Runnable;>;")]
    [LineNumberTable(69)]
    public virtual List shutdownNow()
    {
        // Interrupts running tasks and returns the tasks that never started.
        return this.target.shutdownNow();
    }

    [Signature("<T:Ljava/lang/Object;>(Ljava/util/concurrent/Callable<TT;>;)Ljava/util/concurrent/Future<TT;>;")]
    [LineNumberTable(73)]
    public virtual Future submit(Callable task)
    {
        return this.target.submit(task);
    }

    [Signature("(Ljava/lang/Runnable;)Ljava/util/concurrent/Future<*>;")]
    [LineNumberTable(77)]
    public virtual Future submit(Runnable task)
    {
        return this.target.submit(task);
    }

    [Signature("<T:Ljava/lang/Object;>(Ljava/lang/Runnable;TT;)Ljava/util/concurrent/Future<TT;>;")]
    [LineNumberTable(81)]
    public virtual Future submit(Runnable task, object result)
    {
        return this.target.submit(task, result);
    }

    [LineNumberTable(new byte[] { 41, 106 })]
    public virtual void ClearTaskMessage()
    {
        taskStatus.ClearErrorMessage();
    }

    [LineNumberTable(new byte[] { 46, 106 })]
    public virtual void ClearMissingFileList()
    {
        taskStatus.ClearStringList();
    }

    [LineNumberTable(new byte[] { 51, 121, 122 })]
    public virtual bool GetTaskStatus()
    {
        // GetStatus is read once to build the log text and again for the return value.
        string statusText = taskStatus.GetStatus() ? "True" : "False";
        CQConnectorUtil.WriteStringToLog(new StringBuilder().append("GetTaskStatus: Value ").append(statusText).toString());
        return taskStatus.GetStatus();
    }

    [LineNumberTable(new byte[] { 159, 115, 66, 107 })]
    public virtual void SetTaskStatus(bool status)
    {
        taskStatus.SetStatus(status);
    }

    [LineNumberTable(new byte[] { 63, 107 })]
    public virtual void AddTaskMessage(string message)
    {
        taskStatus.AddErrorMessage(message);
    }

    [LineNumberTable(new byte[] { 68, 108 })]
    public virtual void AddTaskMessage(string message, string nodeLocalPath)
    {
        // Same as the one-argument form, but nodeLocalPath is also passed to CQErrorHandling.
        taskStatus.AddErrorMessage(message, nodeLocalPath);
    }

    [LineNumberTable(new byte[] { 73, 107 })]
    public virtual void AddToMissingFileList(string file)
    {
        taskStatus.AddToStringList(file);
    }

    [LineNumberTable(new byte[] { 78, 108 })]
    public virtual void AddToMissingFileList(string file, string nodeLocalPath)
    {
        // Same as the one-argument form, but nodeLocalPath is also passed to CQErrorHandling.
        taskStatus.AddToStringList(file, nodeLocalPath);
    }

    [LineNumberTable(133)]
    public virtual string GetTaskMessage()
    {
        return taskStatus.GetErrorMessage();
    }

    [LineNumberTable(138)]
    public virtual string GetTaskMessage(string nodeLocalPath)
    {
        return taskStatus.GetErrorMessage(nodeLocalPath);
    }

    [LineNumberTable(new byte[] { 93, 127, 4 })]
    public virtual string GetMissingFileList()
    {
        // The list is turned into a string twice, once for the log line and once for the caller.
        CQConnectorUtil.WriteStringToLog(new StringBuilder().append("{GetMissingFileList} : ").append(taskStatus.GetStringListAsString()).toString());
        return taskStatus.GetStringListAsString();
    }

    [LineNumberTable(149)]
    public virtual string GetMissingFileList(string nodeLocalPath)
    {
        return taskStatus.GetStringListAsString(nodeLocalPath);
    }

    [LineNumberTable(154)]
    public virtual bool IsMissingFileListEmpty()
    {
        return taskStatus.IsStringListEmpty();
    }

    [LineNumberTable(159)]
    public virtual bool IsMissingFileListEmpty(string nodeLocalPath)
    {
        return taskStatus.IsStringListEmpty(nodeLocalPath);
    }

    [LineNumberTable(new byte[] { 114, 107 })]
    public virtual void SetInternalError(int value)
    {
        // Replaces the count outright, while InternalError only adds one to it; GetInternalError
        // reads back the result.
        taskStatus.SetCount(value);
    }

    [LineNumberTable(new byte[] { 119, 106 })]
    public virtual void ClearCountMap()
    {
        taskStatus.ClearCountMap();
    }

    [LineNumberTable(new byte[] { 124, 106 })]
    public virtual void InternalError()
    {
        taskStatus.IncrementCount();
    }

    [LineNumberTable(new byte[] { 160, 65, 107 })]
    public virtual void InternalError(string nodeLocalPath)
    {
        // Same as the no-argument form, but nodeLocalPath is also passed to CQErrorHandling.
        taskStatus.IncrementCount(nodeLocalPath);
    }

    [LineNumberTable(185)]
    public virtual int GetInternalError()
    {
        return taskStatus.GetCount();
    }

    [LineNumberTable(190)]
    public virtual int GetInternalError(string nodeLocalPath)
    {
        return taskStatus.GetCount(nodeLocalPath);
    }
}
