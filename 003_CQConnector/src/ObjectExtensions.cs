/// <summary>
/// Static null tests: each compares its argument with null once.
/// </summary>
public static class ObjectExtensions
{
    public static bool IsNull(object obj)
    {
        return obj == null;
    }

    public static bool IsNotNull(object obj)
    {
        return obj != null;
    }
}
