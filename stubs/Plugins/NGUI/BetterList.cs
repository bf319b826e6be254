// Small replacement of NGUI 2.x's BetterList<T> (a growable array), written from the game's calls; not
// NGUI's code.
public class BetterList<T>
{
    public T[] buffer;
    public int size = 0;

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
            System.Array.Resize(ref buffer, buffer == null ? 32 : buffer.Length * 2);
        buffer[size++] = item;
    }

    public bool Contains(T item)
    {
        for (int i = 0; i < size; ++i)
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(buffer[i], item)) return true;
        return false;
    }

    public void Clear()
    {
        size = 0;
    }
}
