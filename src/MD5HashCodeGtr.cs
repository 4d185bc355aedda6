/*
 * Hashes the UTF-8 bytes of a string with MD5 and returns the 16-byte digest as 32 uppercase hex
 * characters.
 */
using System.Linq;
using System.Text;
using System.Security.Cryptography;

public static class MD5HashCodeGtr {
	
	public static string getMD5HashCode(string inputStr)
	{
		MD5 MD5Hasher = MD5.Create();
		byte[] hashResult = MD5Hasher.ComputeHash(Encoding.UTF8.GetBytes(inputStr));
		
		StringBuilder sb = new StringBuilder();
		foreach (byte b in hashResult)
		{
            sb.Append(b.ToString("X2"));
        }
		
		return sb.ToString();
	}
	
}
