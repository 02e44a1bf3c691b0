// Start of part 005: runs FMJAXPInvoker.main.
public static class Program
{
	public static void Main(string[] args)
	{
		sharpen.renamed.FMJAXPInvoker.main(args);
	}
}
