/*
 * Base class for pool work. Subclasses put their work in RunInternal. run calls it, logs an
 * exception of type java.lang.Exception instead of letting it escape, and always ends with
 * PostRun. A static counter tracks concurrent tasks: Prerun increments it and logs the new value,
 * and PostRun decrements it after logging the old value. run does not call Prerun, so the caller
 * or subclass must call it for the counter to balance.
 */
using IKVM.Attributes;
using IKVM.Runtime;
using java.lang;
using java.util.concurrent.atomic;

public abstract class CQTask : Object, Runnable
{
    /// <summary>
    /// Shared by every task, so increments and decrements from all pool threads meet in one atomic
    /// value.
    /// </summary>
    public static AtomicInteger concurrentTasks;

    [Modifiers(Modifiers.Private | Modifiers.Final)]
    private string taskName;

    public static AtomicInteger getConcurrentTasks()
    {
        return CQTask.concurrentTasks;
    }

    [LineNumberTable(new byte[] { 159, 160, 127, 25 })]
    public virtual void PostRun()
    {
        // getAndDecrement logs the value before the drop: with one task running, this logs 1 and
        // leaves the counter at 0.
        CQConnectorUtil.WriteStringToLog(new StringBuilder().append("End ").append(this.taskName).append(": NUMBER OF CONCURRENT TASKS: ").append(CQTask.getConcurrentTasks().getAndDecrement()).toString());
    }

    [LineNumberTable(4)]
    static CQTask()
    {
        CQTask.concurrentTasks = new AtomicInteger(0);
    }

    [LineNumberTable(new byte[] { 159, 149, 104, 103 })]
    public CQTask(string taskName)
        : base()
    {
        this.taskName = taskName;
    }

    [LineNumberTable(new byte[] { 159, 155, 127, 25 })]
    public virtual void Prerun()
    {
        // incrementAndGet logs the value after the rise: the first task logs 1.
        CQConnectorUtil.WriteStringToLog(new StringBuilder().append("START ").append(this.taskName).append(": NUMBER OF CONCURRENT TASKS: ").append(CQTask.getConcurrentTasks().incrementAndGet()).toString());
    }

    [LineNumberTable(new byte[] { 159, 167, 125, 99, 159, 1, 102 })]
    public virtual void run()
    {
        try
        {
            this.RunInternal();
        }
        catch (System.Exception ex)
        {
            Exception java_ex = ByteCodeHelper.MapException<Exception>(ex, ByteCodeHelper.MapFlags.None);
            // Exceptions that do not map to java.lang.Exception, such as Errors, are rethrown, but
            // PostRun still runs first through finally.
            if (java_ex == null)
            {
                throw;
            }
            CQConnectorUtil.WriteStackToLog(java_ex, new StringBuilder().append("!!! Task Failed !!! Task name is: ").append(this.taskName).toString());
        }
        finally
        {
            // Runs on success, on a logged failure and on a rethrow, so every run decrements the
            // counter once.
            this.PostRun();
        }
    }

    public abstract void RunInternal();
}
