/*
 * Pairs a file string with the list of dependent strings passed in.
 */
using IKVM.Attributes;
using java.lang;
using java.util;

public class CQFileNode : Object
{
    private string file;

    [Signature("Ljava/util/ArrayList<Ljava/lang/String;>;")]
    private ArrayList dependents;

    [Signature("(Ljava/lang/String;Ljava/util/ArrayList<Ljava/lang/String;>;)V")]
    [LineNumberTable(new byte[] { 159, 151, 104, 103, 103 })]
    public CQFileNode(string file, ArrayList dependents)
        : base()
    {
        this.file = file;
        // The caller's list is kept by reference, so later changes to it show through
        // getDependents.
        this.dependents = dependents;
    }

    public virtual string getFile()
    {
        return this.file;
    }

    [Signature("()Ljava/util/ArrayList<Ljava/lang/String;>;")]
    public virtual ArrayList getDependents()
    {
        return this.dependents;
    }
}
