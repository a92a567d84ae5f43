// Stand-in for NGUI's BetterList<T>: a growable array whose live length is the public `size` field.
public class BetterList<T>
{
    public delegate int CompareFunc(T left, T right);

    public T[] buffer;
    public int size = 0;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            T[] grown = new T[buffer == null ? 32 : buffer.Length * 2];
            if (buffer != null) System.Array.Copy(buffer, grown, size);
            buffer = grown;
        }
        buffer[size++] = item;
    }

    /// <summary>Removes the entry at index and closes the gap; an index out of range is ignored.</summary>
    public void RemoveAt(int index)
    {
        if (buffer == null || index < 0 || index >= size) return;
        --size;
        System.Array.Copy(buffer, index + 1, buffer, index, size - index);
        buffer[size] = default(T);
    }
}
