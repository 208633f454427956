/*
 * Shared 16-word generator state used by all CSecureVarBase instances. WELLINIT randomizes only
 * the starting index, not the table. Each WELLRNG512 call rewrites two table words and steps the
 * index back by one.
 */
namespace CytaVan
{
	public class WellRng
	{
		public WellRng()
		{
		}
		private static uint[] _state = new uint[] { 414664567u, 2282248934u, 4279200368u, 1711684554u, 2405801727u, 4167216745u, 1634467795u, 376229701u, 3608007406u, 1308918612u, 956543938u, 2808555105u, 1231636301u, 1047427035u, 2932959818u, 3654703836u };

		private static uint _index = 0;

		private const int WELLRNG512_TB_NUM = 16;

		public static void WELLINIT()
		{
			System.Random	rand	= new System.Random();
			_index = (uint)rand.Next(0, WELLRNG512_TB_NUM);
		}

		public static uint WELLRNG512()
		{
			uint a = _state[_index];
			uint c = _state[(_index + 13) & 15];
			uint b = a ^ c ^ (a << 16) ^ (c << 15);
			c = _state[(_index + 9) & 15];
			c ^= (c >> 11);
			a = _state[_index] = b ^ c;
			uint d = a ^ ((a << 5) & 0xDA442D20u);
			// (i + 15) & 15 is i - 1 wrapped modulo 16, e.g. 0 becomes 15.
			_index = (_index + 15) & 15;
			a = _state[_index];
			_state[_index] = a ^ b ^ d ^ (a << 2) ^ (b << 18) ^ (c << 28);
			return _state[_index];
		}
	}
}
