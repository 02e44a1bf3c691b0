// Part 003's start: CQConnectorTest.main signs in to http://localhost:4502 (run stubs/CQServer
// there first) and prints the root node JSON.
public static class Program
{
    public static void Main(string[] args)
    {
        CQConnectorTest.main(args);
    }
}
