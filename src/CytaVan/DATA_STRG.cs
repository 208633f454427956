namespace CytaVan
{
	/// <summary>
	/// One storage slot of CSecureVarBase. A struct, so the slots of the array are written in place.
	/// </summary>
	public struct DATA_STRG
	{
		public byte[] acStorage;
		public byte[] acGarbage;
		public bool bActive;
	}
}
