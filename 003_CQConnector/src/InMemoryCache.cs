/*
 * Caches one entry per (nodepath, Uri) pair, keyed by the integer hash of the joined strings, with
 * a fixed size and time-based expiry. refer is the lookup. It returns a live entry, or records a
 * fresh empty entry and returns null. After a null return, UpdateQueueObjectWithResponse with the
 * same pair stores the response. When the cache is full, the first key in the map's insertion
 * order is evicted. Entries expire after CQConnectorUtil's single- or multi-level TTL, chosen per
 * call.
 */
using System;
using java.util;

//Inmemory cache based on HashSet, doublyqueue, resize and TTL
public class InMemoryCache
{
    /// <summary>
    /// Maps the Integer hash to its CustomPair. A LinkedHashMap keeps insertion order, which
    /// FindOldestEntry relies on.
    /// </summary>
    private Map doublyQueue;
    /// <summary>
    /// Hashes the cache holds, used as the membership test in refer and
    /// UpdateQueueObjectWithResponse.
    /// </summary>
    private HashSet hashSet;
    /// <summary>
    /// Number of entries at which refer evicts before adding a new key.
    /// </summary>
    private int CACHE_SIZE;

    /// <summary>
    /// Java's String hashCode of nodepath, "_" and Uri joined. Entries with equal hashes share one
    /// slot.
    /// </summary>
    public virtual int getHash(string nodepath, string Uri)
    {
        string hashsource = nodepath + "_" + Uri;
        int hashvalue = java.lang.String.instancehelper_hashCode(hashsource);
        return hashvalue;
    }

    private CustomPair FindOldestEntry()
    {
        // toArray copies the whole map on every call, so this costs O(n). With insertion order,
        // the first element is the oldest entry, the one to evict.
        if (!doublyQueue.isEmpty() && doublyQueue.size() > 0)
        {
            // The entry's valueI holds its own map key, which refer uses to remove it from both
            // collections.
            return (CustomPair)((Map.Entry)doublyQueue.entrySet().toArray()[0]).getValue();
        }
        return null;
    }

    internal InMemoryCache(int c)
    {
        doublyQueue = java.util.Collections.synchronizedMap(new LinkedHashMap());
        hashSet = new HashSet();
        CACHE_SIZE = c;
    }

    //putting content corresponding to a key ::
    // and returning null if key is not present -- either first time or expired
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public virtual CustomPair refer(String nodepath, String Uri)
    {
        // Every step below works on the hash, never on the two strings.
        int hashvalue = getHash(nodepath, Uri);
        bool createEntry = false;
        CustomPair customPair;

        if (!hashSet.contains(java.lang.Integer.valueOf(hashvalue)))
        {
            // Eviction happens only when a new key arrives at exactly CACHE_SIZE entries. With
            // CACHE_SIZE 3 and three keys present, a fourth key removes the first-inserted one and
            // the map stays at 3.
            if (!doublyQueue.isEmpty() && doublyQueue.size() > 0 && doublyQueue.size() == CACHE_SIZE)
            {
                customPair = FindOldestEntry();

                if (customPair != null)
                {
                    CQConnectorUtil.WriteStringToLog("REMOVING FROM CACHE SINCE FULL" + customPair.keyS + " = " + customPair.valueS + " ," + customPair.ecpochTime);
                    doublyQueue.remove(java.lang.Integer.valueOf(customPair.valueI));
                    hashSet.remove(java.lang.Integer.valueOf(customPair.valueI));
                }
            }
            createEntry = true;
        }
        else
        {
            // Known key: checks expiry against the TTL for the current resolve mode.
            customPair = (CustomPair)doublyQueue.get(java.lang.Integer.valueOf(hashvalue));

            long currentTimeInEpoch = java.time.Instant.now().toEpochMilli();

            int timeTTL;
            if (CQConnectorUtil.GetResolveOneLevelDepOnOrOf())
            {
                timeTTL = CQConnectorUtil.SingleLevelTTL.intValue();
            }
            else
            {
                timeTTL = CQConnectorUtil.MultiLevelTTL.intValue();
            }

            // Traced with a TTL of 1000: touched at 10000, a call at 10800 is a hit (800 ≤ 1000),
            // and one at 12000 expires it (2000 > 1000).
            if (Math.Abs(currentTimeInEpoch - customPair.ecpochTime) > timeTTL)
            {
                createEntry = true;
                CQConnectorUtil.WriteStringToLog("REMOVING FROM CACHE SINCE TIME EXPIRED" + customPair.keyS + " = " + customPair.valueS + " ," + customPair.ecpochTime);

                // The hash stays in hashSet, and the entry is recreated below at the end of the
                // insertion order.
                doublyQueue.remove(java.lang.Integer.valueOf(hashvalue));
            }
            else
            {
                // A hit restarts the TTL, so an entry that keeps being used never expires.
                customPair.ecpochTime = currentTimeInEpoch;

                // Putting an existing key into an insertion-ordered LinkedHashMap keeps its place,
                // so hits do not delay eviction.
                doublyQueue.put(java.lang.Integer.valueOf(hashvalue), customPair);
                CQConnectorUtil.WriteStringToLog("CACHE HIT " + customPair.keyS + " = " + customPair.valueS + " ," + customPair.ecpochTime);
            }
        }

        if (createEntry)
        {
            customPair = new CustomPair();
            customPair.valueI = hashvalue;
            customPair.keyS = nodepath;
            customPair.valueS = Uri;
            customPair.ecpochTime = java.time.Instant.now().toEpochMilli();

            CQConnectorUtil.WriteStringToLog("Adding in CACHE " + customPair.keyS + " = " + customPair.valueS + " ," + customPair.ecpochTime);

            doublyQueue.put(java.lang.Integer.valueOf(hashvalue), customPair);
            hashSet.add(java.lang.Integer.valueOf(hashvalue));

            // Null means the entry is new or was just renewed and has no response yet.
            return null;
        }

        customPair = (CustomPair)doublyQueue.get(java.lang.Integer.valueOf(hashvalue));

        return customPair;
    }

    /// <summary>
    /// Stores the response in the entry for (nodepath, Uri), normally after refer returned null for
    /// that pair.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public virtual void UpdateQueueObjectWithResponse(string nodepath, string Uri, bool key, List values)
    {
        int hashvalue = getHash(nodepath, Uri);
        // A pair no longer cached, such as one evicted meanwhile, is ignored.
        if (hashSet.contains(java.lang.Integer.valueOf(hashvalue)))
        {
            CustomPair customPair = (CustomPair)doublyQueue.get(java.lang.Integer.valueOf(hashvalue));
            customPair.key = key;
            customPair.value = values;

            doublyQueue.put(java.lang.Integer.valueOf(hashvalue), customPair);
        }
    }

    public virtual void display()
    {
        Iterator iterator = doublyQueue.entrySet().iterator();
        while (iterator.hasNext())
        {
            Map.Entry entry = (Map.Entry)iterator.next();
            CustomPair customPair = (CustomPair)entry.getValue();
            CQConnectorUtil.WriteStringToLog(entry.getKey() + " = " + customPair.keyS + " ," + customPair.valueS + " ," + customPair.ecpochTime);
        }
    }

    /// <summary>
    /// Empties both collections together, so their keys stay in step.
    /// </summary>
    public virtual void clearCache()
    {
        doublyQueue.clear();
        hashSet.clear();
    }
}
