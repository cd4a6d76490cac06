// Stands in for the game's Rijndael helper: a plain stand-in written for this project. The game
// uses it to decode its hidden store key; that key is not decoded here, and no decryption is done:
// the answer is always an empty string.
public static class RijndaelEncryptor
{
	public static string DecryptStringFromBytes(byte[] cipherText, byte[] key, byte[] iv)
	{
		return string.Empty;
	}
}
