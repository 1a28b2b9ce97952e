// Stand-in for the CryptoLib library: AES-256 (CBC) with a key fixed in this file, as Base64 text that fits PlayerPrefs.
using System;
using System.Security.Cryptography;
using System.Text;

namespace CryptoLib
{
    public class Crypto
    {
        static readonly byte[] key = Encoding.ASCII.GetBytes("minigames-stand-in-key-32-bytes!");
        static readonly byte[] iv = Encoding.ASCII.GetBytes("minigames-iv-16b");

        public string Encrypt(string plainText)
        {
            using Aes aes = Aes.Create();
            aes.Key = key;
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText ?? ""), iv));
        }

        public string Decrypt(string cipherText)
        {
            using Aes aes = Aes.Create();
            aes.Key = key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipherText ?? ""), iv));
        }
    }
}
