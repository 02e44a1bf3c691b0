/*
 * Collects the outcome of one operation under the instance lock, so pool threads can all report
 * into one object. Error messages and string-list entries each have an overall list plus a map
 * from local path to that path's own list. A null path is stored under the empty-string key, so
 * null and "" name the same entry. Counts split the same way, into one integer and a per-path map.
 * Each clear method resets only its own group, while Initialize resets them all.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The outcome of one operation, shared by its pool threads: error messages and missing-file
/// entries overall and per local path, error counts overall and per local path, and a status that
/// an error message turns false until the messages are cleared. Every member locks the instance.
/// </summary>
public class CQErrorHandling
{
    /// <summary>
    /// True until either AddErrorMessage overload runs. Only Initialize, ClearErrorMessage or
    /// SetStatus make it true again, so one failing path marks the whole operation.
    /// </summary>
    private bool status;

    private List<string> errorMessages = new List<string>();

    private Dictionary<string, List<string>> errorMessageMap = new Dictionary<string, List<string>>();

    private List<string> stringList = new List<string>();

    private Dictionary<string, List<string>> stringListMap = new Dictionary<string, List<string>>();

    /// <summary>
    /// The overall count is kept apart from countMap: IncrementCount(path) never touches it, and
    /// ClearCountMap leaves it as it is.
    /// </summary>
    private int count;

    private Dictionary<string, int> countMap = new Dictionary<string, int>();

    public CQErrorHandling()
    {
        // The lists and maps are already created by their initializers, so this call only sets the
        // starting state of status true and count zero.
        Initialize();
    }

    public virtual void Initialize()
    {
        lock (this)
        {
            status = true;
            errorMessages.Clear();
            errorMessageMap.Clear();
            stringList.Clear();
            stringListMap.Clear();
            count = 0;
            countMap.Clear();
        }
    }

    public virtual bool GetStatus()
    {
        lock (this)
        {
            return status;
        }
    }

    public virtual void SetStatus(bool value)
    {
        lock (this)
        {
            status = value;
        }
    }

    /// <summary>
    /// Drops both overall and per-path messages and sets status back to true, but keeps the string
    /// lists and the counts.
    /// </summary>
    public virtual void ClearErrorMessage()
    {
        lock (this)
        {
            errorMessages.Clear();
            errorMessageMap.Clear();
            status = true;
        }
    }

    public virtual void AddErrorMessage(string message)
    {
        lock (this)
        {
            errorMessages.Add(message);
            status = false;
        }
    }

    public virtual void AddErrorMessage(string message, string nodeLocalPath)
    {
        lock (this)
        {
            Entries(errorMessageMap, nodeLocalPath).Add(message);
            status = false;
        }
    }

    public virtual string GetErrorMessage()
    {
        lock (this)
        {
            return Join(errorMessages);
        }
    }

    public virtual string GetErrorMessage(string nodeLocalPath)
    {
        lock (this)
        {
            // For a path with no messages this returns "", and through Entries it leaves an empty
            // list stored under that path.
            return Join(Entries(errorMessageMap, nodeLocalPath));
        }
    }

    public virtual void ClearStringList()
    {
        lock (this)
        {
            stringList.Clear();
            stringListMap.Clear();
        }
    }

    public virtual void AddToStringList(string entry)
    {
        lock (this)
        {
            stringList.Add(entry);
        }
    }

    public virtual void AddToStringList(string entry, string nodeLocalPath)
    {
        lock (this)
        {
            Entries(stringListMap, nodeLocalPath).Add(entry);
        }
    }

    public virtual string GetStringListAsString()
    {
        lock (this)
        {
            return Join(stringList);
        }
    }

    public virtual string GetStringListAsString(string nodeLocalPath)
    {
        lock (this)
        {
            return Join(Entries(stringListMap, nodeLocalPath));
        }
    }

    public virtual bool IsStringListEmpty()
    {
        lock (this)
        {
            return stringList.Count == 0;
        }
    }

    public virtual bool IsStringListEmpty(string nodeLocalPath)
    {
        lock (this)
        {
            return Entries(stringListMap, nodeLocalPath).Count == 0;
        }
    }

    public virtual void SetCount(int value)
    {
        lock (this)
        {
            count = value;
        }
    }

    public virtual void IncrementCount()
    {
        lock (this)
        {
            count++;
        }
    }

    public virtual void IncrementCount(string nodeLocalPath)
    {
        lock (this)
        {
            // The lock is reentrant, so the nested GetCount takes it again on the same thread. A
            // path with no entry reads 0 and is stored as 1.
            countMap[nodeLocalPath ?? ""] = GetCount(nodeLocalPath) + 1;
        }
    }

    public virtual int GetCount()
    {
        lock (this)
        {
            return count;
        }
    }

    public virtual int GetCount(string nodeLocalPath)
    {
        lock (this)
        {
            return countMap.TryGetValue(nodeLocalPath ?? "", out int value) ? value : 0;
        }
    }

    public virtual void ClearCountMap()
    {
        lock (this)
        {
            countMap.Clear();
        }
    }

    /// <summary>
    /// A null path becomes "" for both the lookup and the insert, so the two always meet the same
    /// entry. Callers add to the returned stored list in place.
    /// </summary>
    private static List<string> Entries(Dictionary<string, List<string>> map, string nodeLocalPath)
    {
        if (!map.TryGetValue(nodeLocalPath ?? "", out List<string> list))
        {
            list = new List<string>();
            map[nodeLocalPath ?? ""] = list;
        }
        return list;
    }

    /// <summary>One entry per line; entries that already end in a newline keep just that one.</summary>
    private static string Join(List<string> entries)
    {
        StringBuilder sb = new StringBuilder();
        foreach (string entry in entries)
        {
            sb.Append(entry);
            // Example: ["a", "b\n", null] gives "a\nb\n\n", because a null entry appends nothing
            // and then a newline. An empty list gives "".
            if (entry == null || !entry.EndsWith("\n"))
            {
                sb.Append('\n');
            }
        }
        return sb.ToString();
    }
}
