/*
 * Wraps a value from MiniJSON deserialization and navigates it: an integer index on lists or a
 * string key on dictionaries, with each step returning a new wrapper. Using the wrong kind of
 * accessor throws, Count is 0 for scalars, and Get<T> hands back the raw value.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class JsonNode : IDisposable, IEnumerable<JsonNode>
{
    private object obj;

    public JsonNode(object obj)
    {
        this.obj = obj;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
	
    public void Dispose()
    {
        // This only drops the reference; nodes already produced from it keep their own values.
        obj = null;
    }

    public static JsonNode Parse(string json)
    {
        return new JsonNode(MiniJSON.Json.Deserialize(json));
    }

    public JsonNode this[int i]
    {
        get {
            if ( obj is IList ) 
            {
                return new JsonNode(((IList)obj)[i]);
            } 
            else 
            {
                // If the wrapped value is null, obj.GetType throws a NullReferenceException before
                // this message is built.
                throw new Exception("Object is not IList : " + obj.GetType().ToString());
            }
        }
    }

    public JsonNode this[string key] 
    {
        get {
            if ( obj is IDictionary ) 
            {
                return new JsonNode(((IDictionary)obj)[key]);
            } 
            else 
            {
                throw new Exception("Object is not IDictionary : " + obj.GetType().ToString());
            }
        }
    }

    public int Count 
    {
        get {
            if ( obj is IList ) 
            {
                return ((IList)obj).Count;
            } 
            else if ( obj is IDictionary ) 
            {
                return ((IDictionary)obj).Count;
            } 
            else 
            {
                return 0;
            }
        }
    }
    
    public T Get<T>()
    {
        // This is a plain cast, not a conversion: the type must match the boxed value exactly, so
        // a boxed long read as int throws InvalidCastException.
        return (T)obj;
    }

    public IEnumerator<JsonNode> GetEnumerator()
    {
        if ( obj is IList ) 
        {
            foreach (var o in (IList)obj)
            {
                yield return new JsonNode(o);
            }
        } 
        else if ( obj is IDictionary ) 
        {
            foreach (var o in (IDictionary)obj)
            {
                // Dictionary enumeration yields DictionaryEntry values, so each node wraps a
                // key/value entry rather than the value itself.
                yield return new JsonNode(o);
            }
        } 
        else 
        {
            // A scalar enumerates as a single null element, not as an empty sequence.
            yield return null;
        }
    }
}
