using System;

namespace Capture_Buffer_Utility
{
	/// <summary>
	/// Which captured line array an ANC packet was found in.
	/// </summary>
	public enum ANCTYPE
	{
		TYPE_Y,
		TYPE_C,
		TYPE_Yl2,
		TYPE_Cl2
	}

	/// <summary>
	/// One ANC packet found in the captured buffer: where it starts and how long it is.
	/// </summary>
	public class AncInfo
	{
		private ANCTYPE m_type;
		/// <summary>
		/// Line index in the line arrays.
		/// </summary>
		private short m_line;
		/// <summary>
		/// Sample index of the first flag word.
		/// </summary>
		private short m_sample;
		/// <summary>
		/// Line number decoded from the line's LN words.
		/// </summary>
		private short m_actualLine;
		/// <summary>
		/// Data count of the packet.
		/// </summary>
		private short m_length;

		public void setType(ANCTYPE type)
		{
			m_type = type;
		}

		public ANCTYPE getType()
		{
			return m_type;
		}

		public void setLine(short line)
		{
			m_line = line;
		}

		public short getLine()
		{
			return m_line;
		}

		public void setSample(short sample)
		{
			m_sample = sample;
		}

		public short getSample()
		{
			return m_sample;
		}

		public void setActualLine(short actualLine)
		{
			m_actualLine = actualLine;
		}

		public short getActualLine()
		{
			return m_actualLine;
		}

		public void setLength(short length)
		{
			m_length = length;
		}

		public short getLength()
		{
			return m_length;
		}
	}
}
