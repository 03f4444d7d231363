/*
 * Appends text and reads it back in fixed-size pieces from a read cursor that writes never move;
 * ReadReset rewinds that cursor.
 */
using System.Linq;
using System.Text;

namespace Zaltavex.GarviTra.Buffers
{
    public class StringBuffer
    {
        private StringBuilder m_buffer;
        private int m_position;

        public StringBuffer() : this(string.Empty)
        {
        }

        public StringBuffer(string init)
        {
            m_buffer = new StringBuilder(init);
        }

        public int Size { get { return m_buffer.Length; } }

        public void Write(string buffer)
        {
            m_buffer.Append(buffer);
        }

        /// <summary>
        /// With "abcde", Read(2) gives "ab" and Read(4) gives null without moving the cursor;
        /// Read(3) then gives "cde".
        /// </summary>
        public string Read(int size)
        {
            string retVal = null;
            if (m_position + size <= m_buffer.Length)
            {
                retVal = m_buffer.ToString().Substring(m_position, size);
                m_position += size;
            }
            return retVal;
        }

        public void ReadReset()
        {
            m_position = 0;
        }
    }
}
