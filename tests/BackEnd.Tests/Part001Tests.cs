/*
 * Exercises DCTMRepositoryNamespace against an in-process repository registry. It covers sign-in
 * through GetRepository and the error each bad input raises, Get past the end of DCTMObjects, and
 * how Init resolves assemblies from an SDK folder. The static constructor registers one repository
 * with two accounts before any test runs, so each test only builds a namespace. One namespace
 * instance is shown to refuse a second account once the first has signed in.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Adobe.FM.Documentum.Connector;
using Documentum.StandIn;
using Emc.Documentum.FS.Runtime;
using Xunit;

public class Part001Tests
{
    /// <summary>
    /// Runs once, before the first test in the class, so every test finds the repository and both
    /// accounts already registered.
    /// </summary>
    static Part001Tests()
    {
        Repositories.Register("P001Docs");
        Repositories.AddUser("P001Docs", "alice", "Alice Smith", "pw1");
        Repositories.AddUser("P001Docs", "bob", "Bob Jones", "pw2");
    }

    /// <summary>
    /// Every sign-in passes a default DCTMRepositoryPreference, so the tests differ only in
    /// repository, login and password.
    /// </summary>
    private static IDCTMRepository SignIn(DCTMRepositoryNamespace objNamespace, string strRepository, string strLogin, string strPassword)
    {
        return objNamespace.GetRepository(strRepository, strLogin, strPassword, new DCTMRepositoryPreference());
    }

    [Fact]
    public void GetRepositorySignsInAndReadsTheUserName()
    {
        Assert.Equal("Alice Smith", SignIn(new DCTMRepositoryNamespace(), "P001Docs", "alice", "pw1").UserName);
    }

    [Theory]
    [InlineData("", "alice")]
    [InlineData("P001Docs", "")]
    public void EmptyRepositoryOrUserNameIsInvalid(string strRepository, string strLogin)
    {
        // Both rows use the first account's correct password, so INVALID_PARAMETERS comes from the
        // empty repository or empty login alone.
        DCTMException e = Assert.Throws<DCTMException>(() => SignIn(new DCTMRepositoryNamespace(), strRepository, strLogin, "pw1"));
        Assert.Equal(DCTM_ERROR.INVALID_PARAMETERS, e.ErrorCode);
    }

    [Fact]
    public void AnotherUserOnTheSameRepositoryFails()
    {
        DCTMRepositoryNamespace objNamespace = new DCTMRepositoryNamespace();
        SignIn(objNamespace, "P001Docs", "alice", "pw1");
        // The second sign-in goes through the same namespace as the first and spells the
        // repository in lower case; it is expected to fail with FAILURE, not INVALID_PARAMETERS.
        DCTMException e = Assert.Throws<DCTMException>(() => SignIn(objNamespace, "p001docs", "bob", "pw2"));
        Assert.Equal(DCTM_ERROR.FAILURE, e.ErrorCode);
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        // A wrong password surfaces as the runtime's ServiceException, not as a DCTMException with
        // an error code.
        Assert.Throws<ServiceException>(() => SignIn(new DCTMRepositoryNamespace(), "P001Docs", "alice", "wrong"));
    }

    [Fact]
    public void ObjectsGetPastTheEndReturnsNull()
    {
        IDCTMObjects objObjects = new DCTMObjects();
        objObjects.Add(new TestObject());
        Assert.NotNull(objObjects.Get(0));
        // With one item at index 0, Get(1) returns null rather than throwing.
        Assert.Null(objObjects.Get(1));
    }

    [Fact]
    public void InitLoadsAMissingAssemblyFromTheSdkLibFolder()
    {
        // A unique temp folder serves as the SDK root, and the assembly is placed under its
        // lib\dotnet subfolder, where Init is expected to look.
        string strSdk = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        string strTarget = strSdk + "\\lib\\dotnet\\P001Resolved.dll";
        Directory.CreateDirectory(strSdk);
        // Builds and saves an empty assembly so that a real P001Resolved.dll exists; it is then
        // moved to lib\dotnet, a folder the default probing does not search.
        AssemblyBuilder objBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("P001Resolved"), AssemblyBuilderAccess.Save, strSdk);
        objBuilder.DefineDynamicModule("P001Resolved", "P001Resolved.dll");
        objBuilder.Save("P001Resolved.dll");
        Directory.CreateDirectory(Path.GetDirectoryName(strTarget));
        File.Move(Path.Combine(strSdk, "P001Resolved.dll"), strTarget);
        new DCTMRepositoryNamespace().Init(strSdk);
        try
        {
            // The load succeeds only through the handler Init registered, and Location shows that
            // the file came from the SDK folder.
            Assert.Equal(Path.GetFullPath(strTarget), Assembly.Load("P001Resolved").Location);
            // A name that is not in the SDK folder is left to the next handler.
            AppDomain.CurrentDomain.AssemblyResolve += Fallback;
            Assert.Same(typeof(Part001Tests).Assembly, Assembly.Load("P001Elsewhere"));
        }
        finally
        {
            AppDomain.CurrentDomain.AssemblyResolve -= Fallback;
            new DCTMRepositoryNamespace().Init(null);
            File.Delete(strTarget);
            Directory.Delete(strSdk);
        }
    }

    /// <summary>
    /// Answers only for names that start with P001Elsewhere and returns this test assembly; any
    /// other name gets null, so the load carries on to other handlers or fails.
    /// </summary>
    private static Assembly Fallback(object sender, ResolveEventArgs args) =>
        args.Name.StartsWith("P001Elsewhere") ? typeof(Part001Tests).Assembly : null;

    private class TestObject : IDCTMObject { }
}
