using System;

/// <summary>
/// A fixed-size ring of bytes: packets are pushed at the tail and popped from the head in the
/// same order. It takes no lock of its own; NetSocket holds its locker around every call.
/// </summary>
public class LoopBuffer
{
    byte[] m_Buffer;
    int m_nHead;
    int m_nTail;
    int m_nCount;

    public LoopBuffer(int size)
    {
        m_Buffer = new byte[size];
        Reset();
    }

    public void Reset()
    {
        m_nHead = 0;
        m_nTail = 0;
        m_nCount = 0;
    }

    /// <summary>
    /// Copies len bytes from data at offset to the tail. Returns false, and stores nothing, when
    /// fewer than len bytes are free.
    /// </summary>
    public bool Push(byte[] data, int offset, int len)
    {
        if (len < 0 || len > m_Buffer.Length - m_nCount)
            return false;

        int first = Math.Min(len, m_Buffer.Length - m_nTail);
        Array.Copy(data, offset, m_Buffer, m_nTail, first);
        Array.Copy(data, offset + first, m_Buffer, 0, len - first);
        m_nTail = (m_nTail + len) % m_Buffer.Length;
        m_nCount += len;
        return true;
    }

    /// <summary>
    /// Moves len bytes from the head into data from index 0 (data is made larger when it is too
    /// short). Returns false, and takes nothing, when fewer than len bytes are stored.
    /// </summary>
    public bool Pop(ref byte[] data, int len)
    {
        if (len < 0 || len > m_nCount)
            return false;

        if (data == null || data.Length < len)
            data = new byte[len];

        int first = Math.Min(len, m_Buffer.Length - m_nHead);
        Array.Copy(m_Buffer, m_nHead, data, 0, first);
        Array.Copy(m_Buffer, 0, data, first, len - first);
        m_nHead = (m_nHead + len) % m_Buffer.Length;
        m_nCount -= len;
        return true;
    }
}
