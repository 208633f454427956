/*
 * Keeps one value of up to 8 bytes hidden in memory. The bytes are XORed with a random
 * per-instance key and written into one of 20 slots. Each write goes to a randomly drawn slot, and
 * the slot it left gets its random filler bytes back. Initialize must run first: it picks the type
 * size and keys, allocates the slots and stores zero. While NotifyEvent is enabled, each write
 * also records a copy XORed with a second key, and each read compares against that copy and raises
 * the falsification notice on a mismatch.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace CytaVan
{
	public class CSecureVarBase
	{

		protected byte[] m_abyDataXorKey;
		protected byte[] m_acVerifyStorage;
		protected byte m_byVerifXorKey;
		protected int m_nActiveIndex;
		protected int m_nOldIndex;
		public int m_nDataType;
		protected int m_nTypeSize;
		protected DATA_STRG[] m_pstStrg;
		protected WellRng m_WellRng;
		public CSecureVarBase()
		{
		}


		protected bool AllocMem()
		{
			// acGarbage holds each slot's random filler, so a slot can be reset after the value
			// leaves it.
			m_pstStrg = new DATA_STRG[20];
			for (int i = 0; i < 20; i++)
			{
				m_pstStrg[i].acStorage = new byte[8];
				m_pstStrg[i].acGarbage = new byte[8];
			}
			m_acVerifyStorage = new byte[8];
			return true;
		}

		protected int GetCurrentStrgIndex()
		{
			// If m_nActiveIndex is not flagged active, this falls back to the first flagged slot,
			// and then to 0.
			if (m_pstStrg[m_nActiveIndex].bActive)
			{
				return m_nActiveIndex;
			} else
			{
				for (int i = 0; i < 20; i++)
				{
					if (m_pstStrg[i].bActive)
					{
						return i;
					}
				}
			}
			//default
			return 0;

		}

		protected int GetRandom(int nMin, int nMax)
		{
			// Maps a generator word into nMin..nMax inclusive; GetRandom(0, 255) takes the word
			// modulo 256.
			return ((int)(WellRng.WELLRNG512() % (nMax - nMin + 1))) + nMin ;
		}

		protected void GetStrgIndexToSave(out int nIndex, out int nOldIndex)
		{
			nIndex = 0;
			nOldIndex = 0 ;
			int nActiveIndex;
			int nCount;
			int nTarget;

			nActiveIndex = this.GetCurrentStrgIndex();
			nCount = 0;
			nTarget = 0;
			// Draws up to 10 times for a slot that is neither the current one nor the one left on
			// the previous write. If all 10 draws miss, the last draw is used anyway.
			while (++nCount <= 10)
			{
				nTarget = GetRandom(0, 20 - 1);
				if (nTarget != nActiveIndex && nTarget != m_nOldIndex)
				{
					break;
				}
			}
			// Recorded before returning, so the next call also avoids this slot.
			m_nOldIndex = nActiveIndex;
			nOldIndex = nActiveIndex;
			nIndex = nTarget;
		} 

		protected int GetTickTime()
		{
			return Environment.TickCount;
		}

		protected void GetValue(byte[] pBuff, int nBuffSize)
		{
			if (nBuffSize == 0)
			{
				return;
			}
			if (nBuffSize > 8 && m_nTypeSize > nBuffSize)
			{
				return;
			}
			int nActiveIndex;
			int i;
			nActiveIndex = this.GetCurrentStrgIndex();

			if (NotifyEvent.bEnable)
			{
				if (!this.VerifyValue(nActiveIndex))
				{
					NotifyEvent.NotifyFalsification();
				}
			}
			// Undoes the XOR from SetValue byte by byte.
			for (i = 0; i < m_nTypeSize; i++)
			{
				pBuff[i] = (byte)(m_pstStrg[nActiveIndex].acStorage[i] ^ m_abyDataXorKey[i]);
			}
		}

		protected void Initialize(Type t)
		{
			WellRng.WELLINIT();

			if (t.Equals(typeof(bool)))
			{
				m_nTypeSize = 1;
			} else if (t.Equals(typeof(char)))
			{
				m_nTypeSize = 2;
			} else
			{
				m_nTypeSize = Marshal.SizeOf(t);
			}
			//default
			m_nActiveIndex = 0;
			m_nOldIndex = 0;


			m_abyDataXorKey = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				m_abyDataXorKey[i] = ((byte)GetRandom(0, 255));
			}
			m_byVerifXorKey = (byte)GetRandom(0, 255);


			AllocMem();
			SetMemInit(m_nTypeSize);
		}

		protected void SetIntegrityCheckValue(int nActiveIndex)
		{
			int i;
			for (i = 0; i < m_nTypeSize; i++)
			{
				m_acVerifyStorage[i] = (byte)(m_pstStrg[nActiveIndex].acStorage[i] ^ m_byVerifXorKey);
			}
		}
		/// <param name="nTypeSize">Boolean : 1, Char/Short : 2, Int :4,  Double : 8 </param>
		protected void SetMemInit(int nTypeSize)
		{
			if (m_pstStrg != null && nTypeSize <= 8)
			{
				int i;
				int j;
				byte bRandom;
				for (i = 0; i < 20; i++)
				{
					for (j = 0; j < nTypeSize; j++)
					{
						bRandom = (byte)GetRandom(0, 255);
						m_pstStrg[i].acStorage[j] = bRandom;
						m_pstStrg[i].acGarbage[j] = bRandom;
					}
				}
				m_pstStrg[0].bActive = true;
				byte[] pBuff = new byte[8];
				this.SetValue(pBuff, pBuff.Length);
			}
		}

		protected bool SetValue(byte[] pBuff, int nBuffSize)
		{
			if (nBuffSize == 0)
			{
				return false;
			}
			if (nBuffSize > 8 && m_nTypeSize > nBuffSize)
			{
				return false;
			}
			int nFirstIndex;
			int nOldIndex;
			this.GetStrgIndexToSave(out nFirstIndex, out nOldIndex);
			int i;
			for (i = 0; i < m_nTypeSize; i++)
			{
				m_pstStrg[nFirstIndex].acStorage[i] = (byte)(pBuff[i] ^ m_abyDataXorKey[i]);
			}
			m_nActiveIndex = nFirstIndex;
			m_pstStrg[nFirstIndex].bActive = true;
			// Restores the vacated slot's filler so the old encoded value does not stay behind in
			// it.
			if (nFirstIndex != nOldIndex)
			{
				Buffer.BlockCopy(m_pstStrg[nOldIndex].acGarbage, 0, m_pstStrg[nOldIndex].acStorage, 0, m_nTypeSize);
				m_pstStrg[nOldIndex].bActive = false;
			}
			if (NotifyEvent.bEnable)
			{
				this.SetIntegrityCheckValue(nFirstIndex);
			}
			return true;
		}

		protected bool VerifyValue(int nActiveIndex)
		{
			int i;
			byte tempValue;
			for (i = 0; i < m_nTypeSize; i++)
			{
				tempValue = (byte)(m_pstStrg[nActiveIndex].acStorage[i] ^ m_byVerifXorKey);
				if (tempValue != this.m_acVerifyStorage[i])
				{
					return false;
				}
			}

			return true;
		}
	}
}
