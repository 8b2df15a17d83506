using System;
using System.Text;
using System.Globalization;

namespace qualelia.DBSyncPlugin.Utility
{
    public class Crypt
    {
        static byte[] key = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>    
        /// Encrypts the given string    
        /// </summary>    
        /// <param name="msg">String to encrypt</param>    
        /// <returns>Returns encrypted string or the unchanged input</returns>    
        public static string Encrypt(string msg)
        {
            if (msg == "")
                return msg;

            try
            {
                StringBuilder outString = new StringBuilder("0x");
                byte[] strBytes = new UTF8Encoding().GetBytes(msg);
                for (int i = 0; i < strBytes.Length; i++)
                {
                    strBytes[i] = (byte)(strBytes[i] ^ key[i % key.Length]);
                    outString.Append(strBytes[i].ToString("X2"));
                }
                return outString.ToString();
            }
            catch (Exception) { }

            return msg;
        }

        /// <summary>    
        /// Descrypts the given string    
        /// </summary>    
        /// <param name="msg">String to decrypt</param>    
        /// <returns>Returns the decrypted string or the input if it is not encrypted</returns>    
        public static string Decrypt(string msg)
        {
            if(!msg.StartsWith("0x"))
                return msg;

            try
            {
                msg = msg.Substring(2);
                byte[] strBytes = new byte[msg.Length / 2];
                for (int i = 0; i < strBytes.Length; i++)
                {
                    strBytes[i] = Byte.Parse(msg.Substring(i * 2, 2), NumberStyles.HexNumber);
                    strBytes[i] = (byte)(strBytes[i] ^ key[i % key.Length]);
                }
                return new UTF8Encoding().GetString(strBytes);
            }
            catch (Exception) { }

            return msg;
        }
    } // Crypt
}
