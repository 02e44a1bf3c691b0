// Example for part 001: signs in to a repository held by the DFS stand-in and prints the user's name.
// Usage: DocumentumExample.exe [DFS SDK folder]
using System;
using Adobe.FM.Documentum.Connector;
using Documentum.StandIn;

class Program
{
    static void Main(string[] args)
    {
        Repositories.Register("Docbase1");
        Repositories.AddUser("Docbase1", "jdoe", "John Doe", "secret");

        IDCTMRepositoryNamespace objNamespace = new DCTMRepositoryNamespace();
        objNamespace.Init(args.Length > 0 ? args[0] : AppDomain.CurrentDomain.BaseDirectory);
        IDCTMRepositoryPreference objPreference = new DCTMRepositoryPreference();
        objPreference.Locale = DCTM_LOCALE.EN;
        IDCTMRepository objRepository = objNamespace.GetRepository("Docbase1", "jdoe", "secret", objPreference);
        Console.WriteLine("Signed in as: " + objRepository.UserName);
    }
}
