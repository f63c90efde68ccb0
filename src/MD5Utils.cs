/*
 * Returns the MD5 digest of the input's UTF-8 bytes as lowercase hex, two characters per byte, so
 * the result is always 32 characters long.
 */
using System.Text;
using System.Security.Cryptography;

public class MD5Utils
{
    public static string GetMD5StringHash(string input)
    {
        byte[] data;
        using (MD5 md5Hash = MD5.Create())
        {
            data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
        }
		
        StringBuilder sb = new StringBuilder();
		
        for (int i = 0; i < data.Length; i++)
        {
            sb.Append(data[i].ToString("x2"));
        }
		
        return sb.ToString();
    }
}
