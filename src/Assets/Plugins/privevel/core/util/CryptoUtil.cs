using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Plugins.privevel.core.util {
    /// <summary>
    /// AES-256-CBC keyed by the SHA-256 of the key text; the random IV leads the cipher text.
    /// </summary>
    public static class CryptoUtil {
        public static byte[] Encrypt(byte[] data, string key) {
            using (var aes = CreateAes(key)) {
                aes.GenerateIV();
                return aes.IV.Concat(aes.EncryptCbc(data, aes.IV)).ToArray();
            }
        }

        public static byte[] Decrypt(byte[] data, string key) {
            using (var aes = CreateAes(key)) {
                var iv = data.Take(16).ToArray();
                return aes.DecryptCbc(data.Skip(16).ToArray(), iv);
            }
        }

        private static Aes CreateAes(string key) {
            var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key.Trim()));
            return aes;
        }
    }
}
