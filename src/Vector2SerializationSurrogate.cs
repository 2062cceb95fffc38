/*
 * Lets .NET serialization store a Vector2 as two floats named "x" and "y" and rebuild it from
 * them.
 */
using System.Runtime.Serialization;
using UnityEngine;

public class Vector2SerializationSurrogate : ISerializationSurrogate
{
    public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
    {
        Vector2 v2 = (Vector2) obj;
        info.AddValue("x", v2.x);
        info.AddValue("y", v2.y);
    }

    public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
    {
        // Vector2 is a struct, so the cast yields a copy; the filled copy is boxed again and
        // returned as the result.
        Vector2 v2 = (Vector2) obj;
        v2.x = (float) info.GetValue("x", typeof(float));
        v2.y = (float) info.GetValue("y", typeof(float));
        obj = v2;
        return obj;
    }
}
