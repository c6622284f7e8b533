using System;
using System.Text;

namespace syvelin.Eden
{
    /// <summary>
    /// A frame of the Eve protocol: one parameter's value, with its scope and value type.
    /// Its bytes are laid out as DriverEve's header describes.
    /// </summary>
    public class EdenFrame : IFrame
    {
        public const byte START = 0xEE;
        public const int HEADER_SIZE = 11;

        private byte[] m_buffer;

        public EdenFrame(byte[] buffer)
        {
            m_buffer = buffer;
        }

        public EdenFrame(uint parameterID, EProtocolDataFrameScope scope, EValue typeValue, byte[] data)
        {
            data = data ?? new byte[0];
            m_buffer = new byte[HEADER_SIZE + data.Length + 1];
            m_buffer[0] = START;
            m_buffer[1] = (byte)scope;
            m_buffer[2] = (byte)typeValue;
            BitConverter.GetBytes(parameterID).CopyTo(m_buffer, 3);
            BitConverter.GetBytes((uint)data.Length).CopyTo(m_buffer, 7);
            data.CopyTo(m_buffer, HEADER_SIZE);
            m_buffer[m_buffer.Length - 1] = Checksum(m_buffer, m_buffer.Length - 1);
        }

        public static byte Checksum(byte[] buffer, int count)
        {
            byte chk = 0;
            for (int i = 0; i < count; i++) chk ^= buffer[i];
            return chk;
        }

        public static EdenFrame FromString(uint parameterID, EProtocolDataFrameScope scope, string value)
        {
            return new EdenFrame(parameterID, scope, EValue.CharString, Globals.encoding.GetBytes(value ?? string.Empty));
        }

        public byte chk { get { return m_buffer[m_buffer.Length - 1]; } }
        public bool hasValidChk { get { return Checksum(m_buffer, m_buffer.Length - 1) == chk; } }
        public bool isSmall { get { return dataSize <= 4; } }
        public byte[] bufferPtr { get { return m_buffer; } }
        public uint bufferSize { get { return (uint)m_buffer.Length; } }
        public EProtocolDataFrameScope scope { get { return (EProtocolDataFrameScope)m_buffer[1]; } }
        public EValue typeValue { get { return (EValue)m_buffer[2]; } }
        public uint parameterID { get { return BitConverter.ToUInt32(m_buffer, 3); } }
        public uint dataPtrIndex { get { return HEADER_SIZE; } }
        public uint dataSize { get { return BitConverter.ToUInt32(m_buffer, 7); } }

        public uint[] GetDataAsUInt32Array()
        {
            uint[] values = new uint[dataSize / 4];
            for (int i = 0; i < values.Length; i++) values[i] = BitConverter.ToUInt32(m_buffer, HEADER_SIZE + i * 4);
            return values;
        }

        byte At(int index) { return index < dataSize ? m_buffer[HEADER_SIZE + index] : (byte)0; }
        byte[] Data(int size)
        {
            byte[] data = new byte[size];
            for (int i = 0; i < size; i++) data[i] = At(i);
            return data;
        }

        public bool GetAsBool() { return At(0) != 0; }
        public char GetAsChar() { return (char)At(0); }
        public byte GetAsUChar() { return At(0); }
        public short GetAsShort() { return BitConverter.ToInt16(Data(2), 0); }
        public ushort GetAsUShort() { return BitConverter.ToUInt16(Data(2), 0); }
        public int GetAsInt() { return BitConverter.ToInt32(Data(4), 0); }
        public uint GetAsUInt() { return BitConverter.ToUInt32(Data(4), 0); }
        public long GetAsLong() { return BitConverter.ToInt64(Data(8), 0); }
        public ulong GetAsULong() { return BitConverter.ToUInt64(Data(8), 0); }
        public float GetAsFloat() { return BitConverter.ToSingle(Data(4), 0); }
        public double GetAsDouble() { return typeValue == EValue.Float ? GetAsFloat() : BitConverter.ToDouble(Data(8), 0); }
        public string GetAsString() { return Globals.encoding.GetString(m_buffer, HEADER_SIZE, (int)dataSize); }

        public object GetAsObject()
        {
            switch (typeValue)
            {
                case EValue.UChar: return GetAsUChar();
                case EValue.UInt: return GetAsUInt();
                case EValue.Float: return GetAsFloat();
                case EValue.CharString: return GetAsString();
                default: return Data((int)dataSize);
            }
        }

        public string Dump(int maxDataLength = 32)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("[{0}][{1}][{2}][{3}] ", parameterID, scope, typeValue, dataSize);
            for (int i = 0; i < dataSize && i < maxDataLength; i++) sb.Append(m_buffer[HEADER_SIZE + i].ToString("X2"));
            return sb.ToString();
        }

        public override string ToString()
        {
            return Dump();
        }
    }
}
