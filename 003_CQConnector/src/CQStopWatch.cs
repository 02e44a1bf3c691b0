/*
 * Measures wall-clock seconds elapsed since the object was constructed.
 */
using IKVM.Attributes;
using java.lang;

public class CQStopWatch : Object
{
    [Modifiers(Modifiers.Private | Modifiers.Final)]
    private long start;

    [LineNumberTable(new byte[] { 159, 150, 104, 107 })]
    public CQStopWatch()
        : base()
    {
        this.start = java.lang.System.currentTimeMillis();
    }

    [LineNumberTable(new byte[] { 159, 161, 102 })]
    public virtual double elapsedTime()
    {
        long now = java.lang.System.currentTimeMillis();
        // Milliseconds are converted to fractional seconds; for example, 2500 ms gives 2.5.
        return (double) (now - this.start) / 1000.0;
    }
}
