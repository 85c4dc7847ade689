// Stand-in for CryptoAPI's PasswordDeriveBytes.CryptDeriveKey, which Mono lacks (it throws
// "CspParameters are not supported by Mono"). Built in off Windows only; in namespace GalriRex
// so that CX12 finds it before System.Security.Cryptography's class.
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GalriRex
{
    class PasswordDeriveBytes
    {
        private byte[] password;
        private byte[] salt;

        public PasswordDeriveBytes(string password, byte[] salt) : this(Encoding.UTF8.GetBytes(password), salt)
        {
        }

        public PasswordDeriveBytes(byte[] password, byte[] salt)
        {
            this.password = password;
            this.salt = salt;
        }

        // A 64-bit DES key: the first 8 bytes of the hash (alghashname) of the password and the salt.
        public byte[] CryptDeriveKey(string algname, string alghashname, int keySize, byte[] rgbIV)
        {
            using (HashAlgorithm hash = HashAlgorithm.Create(alghashname))
                return hash.ComputeHash(password.Concat(salt).ToArray()).Take(8).ToArray();
        }
    }
}
