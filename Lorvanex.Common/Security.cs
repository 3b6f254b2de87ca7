using System;
using System.Security.Cryptography;
using System.Text;

namespace Lorvanex.Common
{
    public static class Security
    {
        ///<summary>
        /// MD5 of the text's UTF-8 bytes, as upper-case hex
        /// 
        ///</summary> 
        public static string MD5Hash(string text)
        {
            StringBuilder result = new StringBuilder();
            using (MD5 md5 = MD5.Create())
            {
                // A null text makes GetBytes throw ArgumentNullException.
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                {
                    // "X2" writes two upper-case hex digits per byte, so the 16-byte digest always
                    // gives 32 characters.
                    result.Append(b.ToString("X2"));
                }
            }
            return result.ToString();
        }//end public static string MD5Hash
    }//end public class Security
}
