/*
 * Builds an upload parameter, a search set holding one full-text expression, and a version object
 * through the connector's interfaces, then prints what each one gives back.
 */
using System;
using Adobe.FM.SharePoint.Connector;

// Part 002 as a host uses it: parameter objects from SPUtils, version numbers from SPVersion.
class Program
{
    static void Main()
    {
        ISPUtils utils = new SPUtils();
        ISPUploadParam upload = utils.CreateUploadParam();
        upload.FilePath = @"C:\books\manual.book";
        upload.UploadDependents = true;
        Console.WriteLine("upload: " + upload.FilePath + ", dependents " + upload.UploadDependents);

        ISPSearchExpressions expressions = utils.CreateSearchExpressions();
        expressions.Add(utils.CreateFullTextSearchExpression("release notes"));
        ISPSearchExpressionSet set = utils.CreateSearchExpressionSet(expressions);
        // The cast holds because the set was built from a collection whose only entry is the
        // full-text expression added just before.
        Console.WriteLine("search set: " + set.Expressions.Count + " expression(s), full text \""
            + ((ISPFullTextSearchExpression)set.Expressions.Get(0)).Value + "\"");

        ISPVersion version = new SPVersion();
        version.CurrentVersion = "3.7";
        Console.WriteLine("version " + version.CurrentVersion + ": next major " + version.NextMajorVersion + ", next minor " + version.NextMinorVersion);
    }
}
