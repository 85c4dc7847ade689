/*
 * Exercises CX12 with xUnit: two MD5 helper pairs against the known digest of "abc", round trips
 * through text and file encryption, and the stability of the device identifier.
 */
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using Xunit;

namespace GalriRex.Tests
{
    public class CX12Tests
    {
        [Fact]
        public void DX12_and_MatchesHash_hash_a_string_with_MD5()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", CX12.DX12("abc"));
            // The uppercase expected hash passes, so MatchesHash compares hex without regard to
            // case, while DX12 itself returns lowercase.
            Assert.True(CX12.MatchesHash("abc", "900150983CD24FB0D6963F7D28E17F72"));
            Assert.False(CX12.MatchesHash("abd", "900150983cd24fb0d6963f7d28e17f72"));
        }

        [Fact]
        public void DX10_and_EX7_hash_a_file_with_MD5()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "abc");

            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", CX12.DX10(file));
            Assert.True(CX12.EX7(file, "900150983CD24FB0D6963F7D28E17F72"));
            // The wrong hash is built with DX12, so the string and file helpers must share one
            // digest format.
            Assert.False(CX12.EX7(file, CX12.DX12("abd")));
        }

        [Fact]
        public void CX14_decrypts_what_EncryptText_encrypts()
        {
            string text = "hello world, this is long text";

            // CX14 takes the byte array that EncryptText returns, the same form as the literals
            // that Contract passes to it.
            Assert.Equal(text, CX12.CX15.CX14(CX12.CX15.EncryptText(text)));
        }

        [Fact]
        public void ReadEncryptedFile_decrypts_and_unzips_a_gzip_file_that_WriteEncryptedFile_encrypted()
        {
            string zipped = Path.GetTempFileName();
            string encrypted = Path.GetTempFileName();
            // The input is gzipped here, before encryption, because ReadEncryptedFile decompresses
            // after it decrypts.
            using (StreamWriter writer = new StreamWriter(new GZipStream(File.Create(zipped), CompressionMode.Compress)))
                writer.Write("the contract text");

            CX12.CX15.WriteEncryptedFile(zipped, encrypted, "password");

            Assert.Equal("the contract text", CX12.CX15.ReadEncryptedFile(encrypted, "password"));
        }

        [Fact]
        public void CX19_gives_the_same_MD5_device_identifier_each_time()
        {
            string id = CX12.CX15.CX19();

            // A hex MD5 is exactly 32 lowercase hex digits. The second call must match, so the
            // identifier may not vary between calls on one machine.
            Assert.Matches(new Regex("^[0-9a-f]{32}$"), id);
            Assert.Equal(id, CX12.CX15.CX19());
        }
    }
}
