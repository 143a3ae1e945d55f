// Stand-in for the key store plug-in: it holds no keys here, so every name answers empty.
namespace KeyVault
{
	public static class Keys
	{
		public static string GetKey(string name)
		{
			return string.Empty;
		}
	}
}
