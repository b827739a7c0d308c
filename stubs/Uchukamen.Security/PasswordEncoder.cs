// Stand-in for the outside Uchukamen.Security library, which no package registry serves: only the
// member that this program calls. It decrypts the stored proxy password: Base64 text, AES-256-CBC,
// key = SHA-256 of the key text (UTF-8), zero IV, UTF-8 plaintext.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Uchukamen.Security
{
    public static class PasswordEncoder
    {
        public static string Decrypt(string encrypted, string key)
        {
            using (var sha = SHA256.Create())
            using (var aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                aes.IV = new byte[16];
                var data = Convert.FromBase64String(encrypted);
                using (var decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
        }
    }
}
