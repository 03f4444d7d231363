namespace Zaltavex.ExchangeMigratorDefs.Utils
{
    /// <summary>
    /// Forward-only reader over a private copy of the input bytes; later changes to the caller's
    /// array do not affect it.
    /// </summary>
    public class ByteBuffer
    {
        public byte[] OriginalData => m_inputArray;
        private byte[] m_inputArray;
        private int m_pointer;
        private int m_length;

        /// <summary>
        /// A null inputArray throws NullReferenceException.
        /// </summary>
        public ByteBuffer(byte[] inputArray)
        {
            m_length = inputArray.Length;
            m_inputArray = new byte[m_length];
            inputArray.CopyTo(m_inputArray, 0);
        }

        // check if array has at least size bytes in it
        public bool Has(int size)
        {
            return m_pointer + size <= m_length;
        }

        // returns next byte (null if at then end of array)
        public byte? Peek()
        {
            return m_pointer < m_length ? m_inputArray[m_pointer] : (byte?)null;
        }

        // returns next size bytes (null if there are not enough)
        public byte[] Peek(int size)
        {
            byte[] returnArray = null;
            // Size zero or negative returns null, not an empty array.
            if (size > 0 && m_pointer + size <= m_length)
            {
                returnArray = new byte[size];
                System.Buffer.BlockCopy(m_inputArray, m_pointer, returnArray, 0, size);
            }
            return returnArray;
        }

        // remove size bytes from the array (and returns it or nulls)
        public byte[] Pop(int size)
        {
            byte[] returnArray = null;
            if ((returnArray = Peek(size)) != null)
            {
                m_pointer += size;
            }
            return returnArray;
        }

        // remove all remaining bytes from the array (and returns it)
        public byte[] PopToEnd()
        {
            byte[] returnArray = null;
            int remainingLength = m_length - m_pointer;
            if ((returnArray = Peek(remainingLength)) != null)
            {
                m_pointer += remainingLength;
            }
            return returnArray;
        }
    }
}
