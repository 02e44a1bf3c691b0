/*
 * Implements a thread-safe set on top of a ConcurrentHashMap. Each member is stored as a key
 * mapped to Boolean.TRUE. Size, contains, iterator, clear and remove all forward to MapBackedSet.
 * Only add is overridden: it uses the map's atomic putIfAbsent, so when several threads add the
 * same element, only one of them gets true back.
 */
using java.util.concurrent;
using java.util;
using System;

[Serializable]
[IKVM.Attributes.Signature("<E:Ljava/lang/Object;>LMapBackedSet<TE;>;")]
public class ConcurrentHashSet : MapBackedSet
{
    private const long serialVersionUID = 8518578988740277828L;

    /// <summary>
    /// Starts empty, with a fresh ConcurrentHashMap that no other object holds a reference to.
    /// </summary>
    [IKVM.Attributes.LineNumberTable(new byte[] { 159, 155, 107 })]
    public ConcurrentHashSet()
            : base((Map)(new ConcurrentHashMap()))
    {
    }

    /// <summary>
    /// Forwards to MapBackedSet; size, iterator, contains and remove below follow the same pattern.
    /// </summary>
    [IKVM.Attributes.Modifiers(IKVM.Attributes.Modifiers.Public | IKVM.Attributes.Modifiers.Bridge | IKVM.Attributes.Modifiers.Synthetic)]
    [IKVM.Attributes.LineNumberTable(1)]
    public override void clear()
    {
        base.clear();
    }

    [IKVM.Attributes.Modifiers(IKVM.Attributes.Modifiers.Public | IKVM.Attributes.Modifiers.Bridge | IKVM.Attributes.Modifiers.Synthetic)]
    [IKVM.Attributes.LineNumberTable(1)]
    public override int size()
    {
        return base.size();
    }

    [IKVM.Attributes.Modifiers(IKVM.Attributes.Modifiers.Public | IKVM.Attributes.Modifiers.Bridge | IKVM.Attributes.Modifiers.Synthetic)]
    [IKVM.Attributes.LineNumberTable(1)]
    public override Iterator iterator()
    {
        return base.iterator();
    }

    [IKVM.Attributes.Signature("(TE;)Z")]
    [IKVM.Attributes.LineNumberTable(new byte[] { 159, 164, 124 })]
    public override bool add(Object c)
    {
        // putIfAbsent returns the previous value, or null if the key was absent. For example,
        // adding "x" twice returns true and then false. ConcurrentHashMap rejects a null key with
        // NullPointerException.
        java.lang.Boolean boolean = (java.lang.Boolean)((ConcurrentMap)map).putIfAbsent(c, (Object)java.lang.Boolean.TRUE);
        if ((Object)boolean == null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    [IKVM.Attributes.Modifiers(IKVM.Attributes.Modifiers.Public | IKVM.Attributes.Modifiers.Bridge | IKVM.Attributes.Modifiers.Synthetic)]
    [IKVM.Attributes.LineNumberTable(1)]
    public override bool contains(Object c)
    {
        return base.contains(c);
    }

    /// <summary>
    /// The base constructor stores the map before calling addAll. addAll runs through this class's
    /// add, so duplicates in the collection collapse to one entry.
    /// </summary>
    [IKVM.Attributes.Signature("(Ljava/util/Collection<TE;>;)V")]
    [IKVM.Attributes.LineNumberTable(new byte[] { 159, 159, 108 })]
    public ConcurrentHashSet(Collection collection) 
            : base((Map)(new ConcurrentHashMap()), collection)
    {
    }

    [IKVM.Attributes.Modifiers(IKVM.Attributes.Modifiers.Public | IKVM.Attributes.Modifiers.Bridge | IKVM.Attributes.Modifiers.Synthetic)]
    [IKVM.Attributes.LineNumberTable(1)]
    public override bool remove(Object c)
    {
        return base.remove(c);
    }

    /// <summary>
    /// Deserialization entry point, delegated to MapBackedSet's serialization constructor.
    /// </summary>
    [IKVM.Attributes.HideFromJava]
    protected ConcurrentHashSet(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
    {
    }

    /// <summary>
    /// Exposes the same map as the base field. add casts this map to ConcurrentMap.
    /// </summary>
    [IKVM.Attributes.HideFromJava(IKVM.Attributes.HideFromJavaFlags.Reflection | IKVM.Attributes.HideFromJavaFlags.StackWalk | IKVM.Attributes.HideFromJavaFlags.StackTrace)]
    protected internal new Map map
    {
        [IKVM.Attributes.HideFromJava]
        get
        {
            return base.map;
        }
    }
}
