/*
 * Reads forward through a private copy of a byte array using a cursor. InsertBytes replaces the
 * contents and rewinds, Peek reads without moving the cursor, and Pop reads and then moves it. A
 * read that asks for more than remains returns null and leaves the cursor where it was.
 */
using System;

namespace Zaltavex.GarviTra.Buffers
{
    public class ByteBuffer
    {
        private byte[]      m_inputArray;
        private int         m_pointer;
        private int         m_length;

        public byte[] OriginalData
        {
            get
            {
                return m_inputArray;
            }
        }

        public int AvailableBytes
        {
            get
            {
                return m_length - m_pointer;
            }
        }

        public int Size
        {
            get
            {
                if (m_inputArray == null)
                    return 0;
                return m_inputArray.Length;
            }
        }

        /// <summary>
        /// A null array throws when its Length is read.
        /// </summary>
        public ByteBuffer(byte[] inputArray)
        {
            InsertBytes(inputArray, inputArray.Length);
        }

        /// <summary>
        /// Leaves the buffer empty: Size and AvailableBytes are 0, and every read returns null or
        /// false until InsertBytes is called.
        /// </summary>
        public ByteBuffer()
        {
        }

        public bool Has(int size)
        {
            return m_pointer + size <= m_length;
        }

        public byte? Peek()
        {
            byte? peekByte = null;

            if (m_pointer < m_length)
            {
                peekByte = m_inputArray[m_pointer];
            }
            return peekByte;
        }

        /// <summary>
        /// Copies the first validBytes bytes into a new array of exactly that length, so Size then
        /// equals the valid length. A count larger than inputArray throws from Array.Copy.
        /// </summary>
        public void InsertBytes(byte[] inputArray, int validBytes)
        {            
            m_inputArray = new byte[m_length = validBytes];
            Array.Copy(inputArray, m_inputArray, validBytes);

            Reset();
        }

        public bool PopByte(out byte popByte)
        {
            popByte = 0;
            bool ret = false;
            var popped = Pop(1);
            if (popped != null)
            {
                if (popped.Length > 0)
                {
                    popByte = popped[0];
                    ret = true;
                }
            }
            return ret;
        }

        public byte PopByte()
        {
            byte ret = 0;
            var popped = Pop(1);
            if (popped != null)
            {
                if (popped.Length > 0)
                {
                    ret = popped[0];
                }
            }
            else
            {
               // Thrown when no byte remains; the out overload returns false instead.
               throw new Exception("Empty buffer");
            }
            return ret;
        }

        public byte[] Peek(int size)
        {
            byte[] peekData = null;

            // A size of zero or less returns null, not an empty array.
            if (size > 0)
            {
                if ((m_pointer + size) <= m_length)
                {
                    peekData = new byte[size];
                    Buffer.BlockCopy(m_inputArray, m_pointer, peekData, 0, size);
                }
            }
            return peekData;
        }

        /// <summary>
        /// For a 5-byte buffer, Pop(3) returns bytes 0 to 2 and leaves 2 available. A following
        /// Pop(3) returns null, and the cursor stays at 3.
        /// </summary>
        public byte[] Pop(int size)
        {
            byte[] popData = Peek(size);
            if (popData != null)
                m_pointer += size;
            return popData;
        }

        public byte[] PopToEnd()
        {
            int remaining = m_length - m_pointer;
            // At the end, remaining is 0, so null is returned rather than an empty array.
            byte[] popData = Peek(remaining);
            if (popData != null)
                m_pointer += remaining;
            return popData;
        }

        public void Reset()
        {
            m_pointer = 0;
        }
    }
}
