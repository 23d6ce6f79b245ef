/*
 * Stores named values of several primitive and Unity types as BinaryFormatter byte blobs in three
 * parallel lists, so the whole dictionary can be serialized as plain lists. Each AddValue overload
 * serializes through ToBytes into a fresh MemoryStream and then appends the key, the type tag and
 * the wrapped bytes together. The Get...Slow methods look up the key, load its bytes into the
 * shared stream with FeedMemoryStream, then deserialize and cast them. Keys are write-once, and a
 * missing key yields a per-type default instead of an exception.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/**
 * This class is a simple dictionary to make it easy to serialize and save data in the editor.
 * 
 * 
 */
namespace NodeSys{
    [System.Serializable]
public class UniTypeDict {

    /// <summary>
    /// Wraps one value's bytes in a serializable class so the values list holds one object per key;
    /// the constructor copies the given array into a new list.
    /// </summary>
    [System.Serializable]
    public class ByteList {
        public ByteList(byte[] bytes) {
            this.bytes = new List<byte>(bytes);
        }
        public List<byte> bytes = new List<byte>();
    }

    /// <summary>
    /// Tag recorded for each key by the matching AddValue; the getters never read it, so the
    /// caller's choice of getter decides the type.
    /// </summary>
    public enum SType {BOOL, INT, FLOAT, DOUBLE, STRING, VECTOR_2, VECTOR_3, VECTOR_4, QUATERNION, ANIMATIONCURVE};

    /// <summary>
    /// keys, types and values are parallel: index i in each describes one entry, and each AddValue
    /// appends to all three together, so their lengths stay equal.
    /// </summary>
    public List<string> keys = new List<string>();
    public List<SType> types = new List<SType>();
    public List<ByteList> values = new List<ByteList>();

    /// <summary>
    /// Formatter and stream are shared by every read and write; each call replaces the stream
    /// field, so it holds the bytes of the last value written or read.
    /// </summary>
    private BinaryFormatter formatter = new BinaryFormatter();
    private MemoryStream stream = new MemoryStream();

    public UniTypeDict() {

    }

    public bool HasKey(string key) {
        return keys.Contains(key);
    }

    /// <summary>
    /// Adding a key that already exists does nothing, even with another type: AddValue("a", 1) then
    /// AddValue("a", 2) leaves GetIntSlow("a") returning 1.
    /// </summary>
    public void AddValue(string key, bool value) {
        if (!HasKey(key)) {
            keys.Add(key);
            types.Add(SType.BOOL);
            values.Add(ToByteWrapper(ToBytes(value)));
        }
    }

    public void AddValue(string key, int value) {
        if (!HasKey(key)) {
            keys.Add(key);
            types.Add(SType.INT);
            values.Add(ToByteWrapper(ToBytes(value)));
        }
    }

    public void AddValue(string key, float value) {
        if (!HasKey(key)) {
            keys.Add(key);
            types.Add(SType.FLOAT);
            values.Add(ToByteWrapper(ToBytes(value)));
        }
    }

    public void AddValue(string key, double value) {
        if (!HasKey(key)) {
            keys.Add(key);
            types.Add(SType.DOUBLE);
            values.Add(ToByteWrapper(ToBytes(value)));
        }
    }

    public void AddValue(string key, string value) {
        if (!HasKey(key)) {
            keys.Add(key);
            types.Add(SType.STRING);
            values.Add(ToByteWrapper(ToBytes(value)));
        }
    }

    public void AddValue(string key, Vector2 value) {
        if (!HasKey(key)) {
            keys.Add(key);
            types.Add(SType.VECTOR_2);
            values.Add(ToByteWrapper(ToBytes(value)));
        }
    }

    public void AddValue(string key, Vector3 value) {
        if (!HasKey(key)) {
            keys.Add(key);
            types.Add(SType.VECTOR_3);
            values.Add(ToByteWrapper(ToBytes(value)));
        }
    }

    public void AddValue(string key, Vector4 value) {
        if (!HasKey(key)) {
            keys.Add(key);
            types.Add(SType.VECTOR_4);
            values.Add(ToByteWrapper(ToBytes(value)));
        }
    }

    /// <summary>
    /// Serialized as one array; BinaryFormatter throws a SerializationException if S_KeyFrame is
    /// not marked serializable.
    /// </summary>
    public void AddValue(string key, S_KeyFrame[] value) {
        if (!HasKey(key)) {
            keys.Add(key);
            types.Add(SType.ANIMATIONCURVE);
            values.Add(ToByteWrapper(ToBytes(value)));
        }
    }

    public void AddValue(string key, Quaternion value) {
        if (!HasKey(key)) {
            keys.Add(key);
            types.Add(SType.QUATERNION);
            values.Add(ToByteWrapper(ToBytes(value)));
        }
    }

    /**********************************
     * SLOW GET VALUE BECAUSE WE USE BINARY SERIALIZATION
     * Try to avoid using these values inside a Update loop
     * Think about using data tables instead
     * 
     * *********************************
     */
    public bool GetBoolSlow(string key) {
        // The deserialized object is unboxed by a cast that must match the stored type exactly: a
        // key added as an int and read with GetFloatSlow throws InvalidCastException.
        if (HasKey(key)) {
            FeedMemoryStream(key);
            return (bool)formatter.Deserialize(stream);
        }
        return false;
    }

    public int GetIntSlow(string key) {
        if (HasKey(key)) {
            FeedMemoryStream(key);
            return (int)formatter.Deserialize(stream);
        }
        // A missing key returns -1, which cannot be told apart from a stored -1; call HasKey first
        // when -1 is a valid value.
        return -1;
    }

    public float GetFloatSlow(string key) {
        if (HasKey(key)) {
            FeedMemoryStream(key);
            return (float)formatter.Deserialize(stream);
        }
        return -1;
    }

    public double GetDoubleSlow(string key) {
        if (HasKey(key)) {
            FeedMemoryStream(key);
            return (double)formatter.Deserialize(stream);
        }
        return -1;
    }

    public S_KeyFrame[] GetAnimationCurveSlow(string key) {
        if (HasKey(key)) {
            FeedMemoryStream(key);
            return (S_KeyFrame[])formatter.Deserialize(stream);
        }
        // A missing key yields a new one-element array rather than null.
        return new S_KeyFrame[1];
    }

    public string GetStringSlow(string key) {
        if (HasKey(key)) {
            FeedMemoryStream(key);
            return (string)formatter.Deserialize(stream);
        }
        return string.Empty;
    }

    public Vector2 GetVector2Slow(string key) {
        if (HasKey(key)) {
            FeedMemoryStream(key);
            return (Vector2)formatter.Deserialize(stream);
        }
        return Vector2.zero;
    }

    public Vector3 GetVector3Slow(string key) {
        if (HasKey(key)) {
            FeedMemoryStream(key);
            return (Vector3)formatter.Deserialize(stream);
        }
        return Vector2.zero;
    }

    public Vector4 GetVector4Slow(string key) {
        if (HasKey(key)) {
            FeedMemoryStream(key);
            return (Vector4)formatter.Deserialize(stream);
        }
        return Vector4.zero;
    }

    public Quaternion GetQuaternionSlow(string key) {
        if (HasKey(key)) {
            FeedMemoryStream(key);
            return (Quaternion)formatter.Deserialize(stream);
        }
        // A missing quaternion defaults to identity, not to a zero quaternion.
        return Quaternion.identity;
    }

    //****** END OF GET SLOW

    private void FeedMemoryStream(string key) {
        // IndexOf returns the first match, which is the only one because keys are never added
        // twice. The old stream is closed and replaced by one over the stored bytes at position 0,
        // so Deserialize reads from the start.
        byte[] storedBytes = FromByteWrapper(values[keys.IndexOf(key)]);
        stream.Close();
        stream = new MemoryStream(storedBytes);
    }

    private byte[] ToBytes(bool value) {

        // Each write starts from a fresh, empty stream, and ToArray returns the whole buffer no
        // matter where Seek leaves it, so the bytes stored for a key hold only this value.
        stream = new MemoryStream();
        formatter.Serialize(stream, value);
        stream.Seek(0, SeekOrigin.Begin);
        return stream.ToArray();
    }

    private byte[] ToBytes(int value) {
        stream = new MemoryStream();

        formatter.Serialize(stream, value);
        stream.Seek(0, SeekOrigin.Begin);
        return stream.ToArray();
    }

    private byte[] ToBytes(float value) {
        stream = new MemoryStream();

        formatter.Serialize(stream, value);
        stream.Seek(0, SeekOrigin.Begin);
        return stream.ToArray();
    }

    private byte[] ToBytes(double value) {
        stream = new MemoryStream();

        formatter.Serialize(stream, value);
        stream.Seek(0, SeekOrigin.Begin);
        return stream.ToArray();
    }

    private byte[] ToBytes(string value) {
        stream = new MemoryStream();

        formatter.Serialize(stream, value);
        stream.Seek(0, SeekOrigin.Begin);
        return stream.ToArray();
    }

    private byte[] ToBytes(Vector2 value) {
        stream = new MemoryStream();

        formatter.Serialize(stream, value);
        stream.Seek(0, SeekOrigin.Begin);
        return stream.ToArray();
    }

    private byte[] ToBytes(Vector3 value) {
        stream = new MemoryStream();

        formatter.Serialize(stream, value);
        stream.Seek(0, SeekOrigin.Begin);
        return stream.ToArray();
    }

    private byte[] ToBytes(Vector4 value) {
        stream = new MemoryStream();

        formatter.Serialize(stream, value);
        stream.Seek(0, SeekOrigin.Begin);
        return stream.ToArray();
    }

    private byte[] ToBytes(Quaternion value) {
        stream = new MemoryStream();

        formatter.Serialize(stream, value);
        stream.Seek(0, SeekOrigin.Begin);
        return stream.ToArray();
    }

    private byte[] ToBytes(S_KeyFrame[] value) {
        stream = new MemoryStream();

        formatter.Serialize(stream, value);
        stream.Seek(0, SeekOrigin.Begin);
        return stream.ToArray();
    }

    /// <summary>
    /// ToByteWrapper and FromByteWrapper convert between the byte array the formatter uses and the
    /// list kept per key; each call builds a new copy.
    /// </summary>
    private ByteList ToByteWrapper(byte[] bytes) {
        return new ByteList(bytes);
    }

    private byte[] FromByteWrapper(ByteList byteList) {
        return byteList.bytes.ToArray();
    }
}
}
