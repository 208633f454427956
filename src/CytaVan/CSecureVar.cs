/*
 * Typed front end over CSecureVarBase for one IConvertible value. Set widens the value to an
 * 8-byte buffer and hands it to the base: float and double keep their own encoding, and every
 * other type goes through Int64. Get reads the bytes back and picks a BitConverter reader by the
 * stored type size. Each constructor runs Initialize before any Set, because Set needs the size,
 * keys and slots that Initialize creates.
 */
using System;
namespace CytaVan
{
	public class CSecureVar<T> : CSecureVarBase
		where T : IConvertible
	{

		public CSecureVar()
		{
			Initialize(typeof(T)) ;
		}


		public CSecureVar(T value)
		{
			Initialize(typeof(T)) ;
			Set(value);
		}

		public T ConvertBool(byte[] acBuff)
		{
			return (T)Convert.ChangeType(BitConverter.ToBoolean(acBuff, 0), typeof(T));
		}

		public T ConvertDouble(byte[] acBuff)
		{
			return (T)Convert.ChangeType(BitConverter.ToDouble(acBuff, 0), typeof(T));
		}

		public T ConvertFloat(byte[] acBuff)
		{
			return (T)Convert.ChangeType(BitConverter.ToSingle(acBuff, 0), typeof(T));
		}

		public T ConvertInt16(byte[] acBuff)
		{
			return (T)Convert.ChangeType(BitConverter.ToInt16(acBuff, 0), typeof(T));
		}

		public T ConvertInt32(byte[] acBuff)
		{
			return (T)Convert.ChangeType(BitConverter.ToInt32(acBuff, 0), typeof(T));
		}

		public T ConvertInt64(byte[] acBuff)
		{
			return (T)Convert.ChangeType(BitConverter.ToInt64(acBuff, 0), typeof(T));
		}

		public T Get()
		{
			byte[] acBuff = new byte[8];

			GetValue(acBuff, acBuff.Length);

			// Only the first m_nTypeSize bytes of the buffer are filled and the rest stay zero, so
			// on a little-endian machine an int 5 comes back from the bytes 05 00 00 00.
			switch (m_nTypeSize)
			{
			case 1 :
				if (typeof(T).Equals(typeof(bool)))
				{
					return this.ConvertBool(acBuff);
				} else
				{
					return this.ConvertInt16(acBuff);
				}
			case 2 :
				return this.ConvertInt16(acBuff);
			case 4 :
				if (typeof(T).Equals(typeof(float)))
				{
					return this.ConvertFloat(acBuff);
				} else
				{
					return this.ConvertInt32(acBuff);
				}
			case 8 :
				if (typeof(T).Equals(typeof(double)))
				{
					return this.ConvertDouble(acBuff);
				} else
				{
					return this.ConvertInt64(acBuff);
				}
			default :
				return this.ConvertInt64(acBuff);
			}
		}

		public bool Set(T value)
		{
			if (m_nTypeSize > 8)
			{
				return false;
			}
			byte[] acBuff;

			if (typeof(T).Equals(typeof(float)))
			{
				acBuff = BitConverter.GetBytes(Convert.ToSingle(value));
			} else if (typeof(T).Equals(typeof(double)))
			{
				acBuff = BitConverter.GetBytes(Convert.ToDouble(value));
			} else
			{
				// SetValue keeps only the low m_nTypeSize bytes of this Int64 encoding.
				acBuff = BitConverter.GetBytes(Convert.ToInt64(value));
			}
			return this.SetValue(acBuff, acBuff.Length);
		}
	}
}
