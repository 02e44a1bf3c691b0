/*
 * Adapts any Map into a Set whose elements are the map's keys, each paired with Boolean.TRUE.
 * Every operation reads or writes the map directly. add and remove work out whether the set
 * changed from the previous value the map returns. .NET serialization goes through ISerializable
 * and IKVM's internal serialization helpers.
 */
using System.Runtime.Serialization;
using java.util;
using System;

[IKVM.Attributes.Implements(new string[] { "java.io.Serializable" })]
[IKVM.Attributes.SourceFile("ConcurrentHashSet.java")]
[IKVM.Attributes.Signature("<E:Ljava/lang/Object;>Ljava/util/AbstractSet<TE;>;Ljava/io/Serializable;")]
[Serializable]
public class MapBackedSet : AbstractSet, java.io.Serializable.__Interface, ISerializable
{
    private const long serialVersionUID = -8347878570391674042L;
    [IKVM.Attributes.Modifiers(IKVM.Attributes.Modifiers.Protected | IKVM.Attributes.Modifiers.Final)]
    [IKVM.Attributes.Signature("Ljava/util/Map<TE;Ljava/lang/Boolean;>;")]
    protected internal Map map;

    [IKVM.Attributes.LineNumberTable(new byte[] { 17, 107 })]
    public override void clear()
    {
        map.clear();
    }

    [IKVM.Attributes.LineNumberTable(42)]
    public override int size()
    {
        return map.size();
    }

    [IKVM.Attributes.Signature("()Ljava/util/Iterator<TE;>;")]
    [IKVM.Attributes.LineNumberTable(52)]
    public override Iterator iterator()
    {
        // Iteration order, and behaviour under concurrent change, are those of the map's key set.
        return map.keySet().iterator();
    }

    [IKVM.Attributes.Signature("(TE;)Z")]
    [IKVM.Attributes.LineNumberTable(57)]
    public override bool add(Object c)
    {
        // Every stored value is TRUE. So a non-null return from put means the key already existed
        // and nothing changed: the method returns false.
        if ((Object)map.put(c, (Object)java.lang.Boolean.TRUE) != null)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    [IKVM.Attributes.LineNumberTable(47)]
    public override bool contains(Object c)
    {
        return map.containsKey(c);
    }

    [IKVM.Attributes.Signature("(Ljava/util/Map<TE;Ljava/lang/Boolean;>;)V")]
    [IKVM.Attributes.LineNumberTable(new byte[] { 159, 173, 104, 103 })]
    public MapBackedSet(Map map)
    {
        this.map = map;
    }

    [IKVM.Attributes.Signature("(Ljava/util/Map<TE;Ljava/lang/Boolean;>;Ljava/util/Collection<TE;>;)V")]
    [IKVM.Attributes.LineNumberTable(new byte[] { 159, 177, 104, 103, 104 })]
    public MapBackedSet(Map map, Collection collection)
    {
        this.map = map;
        // The map must be assigned first, because addAll calls add, which uses the map. An empty
        // collection leaves the set empty.
        addAll(collection);
    }

    [IKVM.Attributes.LineNumberTable(62)]
    public override bool remove(Object c)
    {
        // A non-null previous value means the element was present and has now been removed.
        if ((Object)map.remove(c) != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    [System.Security.SecurityCritical]
    [IKVM.Attributes.HideFromJava]
    protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        ikvm.@internal.Serialization.writeObject((object)this, info);
    }

    // Forwards the explicit interface call to the virtual method so subclasses can override
    // serialization.
    void ISerializable.GetObjectData(SerializationInfo p0, StreamingContext p1)
    {
        GetObjectData(p0, p1);
    }

    // Rebuilds state, including the map, through IKVM's readObject on deserialization.
    [IKVM.Attributes.HideFromJava]
    protected MapBackedSet(SerializationInfo info, StreamingContext context)
    {
        ikvm.@internal.Serialization.readObject(this, info);
    }
}
