/*
 * Provides DES encryption helpers, device fingerprinting and MD5 hashing. Every cipher path
 * derives its key with PasswordDeriveBytes from a password and a fixed salt, uses SHA1 and an
 * all-zero 8-byte IV, and streams data through a CryptoStream into a MemoryStream or file. The
 * file decryption paths then gunzip the plaintext, while EncryptFile does not compress.
 * EncryptString and DecryptBytes share one built-in password, so each reverses the other, and CX14
 * decodes embedded byte arrays into strings for other classes. Failures in file decryption, file
 * hashing, or a fingerprint equal to a fixed hash terminate the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Management;

namespace GalriRex
{
    class CX12 //kriptografija
    {
        /// <summary>
        /// Shared instance used by callers such as AX1 to reach the instance methods.
        /// </summary>
        public static CX12 CX15 = new CX12();
        public string ReadEncryptedFile(string inName, string password)
        {
            return DecryptFile(inName, password);
        }
        public void WriteEncryptedFile(string inName, string outName, string password)
        {
            EncryptFile(inName, outName, password);
        }
        public byte[] EncryptText(string str_in)
        {
            return EncryptString(str_in);
        }
        /// <summary>
        /// Inverse of EncryptText: CX14(EncryptText(s)) returns s because both use the same
        /// password, salt and IV.
        /// </summary>
        public string CX14(byte[] encr_bytes)
        {
            return DecryptBytes(encr_bytes);
        }
        public void DecryptProduct(string password)
        {
            DecryptToDesktop(password);
        }
        /// <summary>
        /// Runs only when CX1.CX2.licState is true, and otherwise does nothing. It decrypts a fixed
        /// input file, gunzips it and writes the result to a file on the desktop.
        /// </summary>
        private void DecryptToDesktop(string password)
        {
            try
            {
                if (CX1.CX2.licState == true)
                {
                    // When DX17 returns false, the process is killed before any file is opened.
                    if (!CX1.CX2.DX17())
                    {
                        System.Diagnostics.Process current = System.Diagnostics.Process.GetCurrentProcess();
                        current.Kill();
                    }

                    FileStream filestream = new FileStream(CX15.CX14(new byte[] { 14, 253, 249, 2, 227, 76, 224, 42 }), FileMode.Open, FileAccess.Read);

                    MemoryStream dekriptovanStream = new MemoryStream();

                    dekriptovanStream.SetLength(0);

                    byte[] read = new byte[1000];


                    // Starts at 1 so the read loop runs at least once. The last pass writes zero
                    // bytes, which does not change the stream.
                    int numreed = 1;


                    // Initialize the crypto provider.
                    DES DES = new DESCryptoServiceProvider();
                    byte[] salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

                    // The IV must be the same all-zero value used at encryption, or the first
                    // 8-byte block decrypts wrongly.
                    DES.IV = new byte[8];
                    byte[] IV = DES.IV;

                    // Create a Key based on our password (and salt).
                    PasswordDeriveBytes pwdBytes =
                        new PasswordDeriveBytes(password, salt);

                    // A key size of 0 asks for the algorithm's default size, 64 bits for DES.
                    // Passing the IV makes the derived key depend on it, so encryptor and
                    // decryptor must agree on it.
                    byte[] key = pwdBytes.CryptDeriveKey("DES", "SHA1", 0, IV);

                    // Create a decrypting stream based on our key/IV.
                    CryptoStream decStream = new CryptoStream(dekriptovanStream,
                        DES.CreateDecryptor(key, IV), CryptoStreamMode.Write);

                    // While we've not reached the end of our encrypted file...
                    while (numreed != 0)
                    {
                        // Read the next block from the encrypted file...
                        numreed = filestream.Read(read, 0, 1000);

                        // ...and write the decrypted contents to stream.
                        decStream.Write(read, 0, numreed);

                    }

                    decStream.Flush();
                    // FlushFinalBlock removes the padding from the last block. Without it the
                    // final up to 8 bytes would be missing, and wrong padding throws here.
                    decStream.FlushFinalBlock();
                    dekriptovanStream.Flush();
                    // Rewinds the decrypted bytes so the GZipStream below reads them from the
                    // start.
                    dekriptovanStream.Position = 0;



                    FileStream outputfilestream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "/" + CX15.CX14(new byte[] { 92, 156, 39, 108, 129, 194, 177, 121, 127, 5, 188, 163, 108, 21, 36, 235, 229, 62, 72, 187, 30, 98, 242, 64 }), FileMode.Create, FileAccess.Write);

                    // The decrypted bytes must form a GZip stream, so the encrypted file has to
                    // hold compressed data.
                    System.IO.Compression.GZipStream Dekompresovanje = new System.IO.Compression.GZipStream(dekriptovanStream, System.IO.Compression.CompressionMode.Decompress);

                    byte[] buffer = new byte[10000];

                    // Copies in chunks of up to 10000 bytes until Read returns 0 at the end of the
                    // decompressed data.
                    while (true)
                    {
                        int readM = Dekompresovanje.Read(buffer, 0, 10000);
                        if (readM == 0)
                            break;
                        outputfilestream.Write(buffer, 0, readM);
                    }
                    Dekompresovanje.Close();

                    outputfilestream.Flush();
                    outputfilestream.Close();
                    filestream.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file, a wrong password or data that is not GZip,
                // ends the process.
                System.Diagnostics.Process current = System.Diagnostics.Process.GetCurrentProcess();
                current.Kill();
            }
        }
        /// <summary>
        /// Same decrypt-then-gunzip pipeline as DecryptToDesktop, but the result is read into
        /// memory as text instead of written to disk.
        /// </summary>
        private string DecryptFile(string filename, string password)
        {
            string decript = "";
            try
            {

                FileStream filestream = new FileStream(filename, FileMode.Open, FileAccess.Read);

                MemoryStream dekriptovanStream = new MemoryStream();
                dekriptovanStream.SetLength(0);
                byte[] read = new byte[1000];
                int numreed = 1;


                // Initialize the crypto provider.
                DES DES = new DESCryptoServiceProvider();
                byte[] salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

                DES.IV = new byte[8];
                byte[] IV = DES.IV;

                // Create a Key based on our password (and salt).
                PasswordDeriveBytes pwdBytes =
                    new PasswordDeriveBytes(password, salt);

                byte[] key = pwdBytes.CryptDeriveKey("DES", "SHA1", 0, IV);

                // Create a decrypting stream based on our key/IV.
                CryptoStream decStream = new CryptoStream(dekriptovanStream,
                    DES.CreateDecryptor(key, IV), CryptoStreamMode.Write);

                // While we've not reached the end of our encrypted file...
                while (numreed != 0)
                {
                    // Read the next block from the encrypted file...
                    numreed = filestream.Read(read, 0, 1000);

                    // ...and write the decrypted contents to stream.
                    decStream.Write(read, 0, numreed);

                }

                decStream.Flush();
                decStream.FlushFinalBlock();
                dekriptovanStream.Flush();
                // Rewinds to the start so decompression reads from the first byte.
                dekriptovanStream.Seek(0, SeekOrigin.Begin);

                MemoryStream decompressedStream = new MemoryStream();


                decompressedStream.Position = 0;

                System.IO.Compression.GZipStream Dekompresovanje = new System.IO.Compression.GZipStream(dekriptovanStream, System.IO.Compression.CompressionMode.Decompress);

                byte[] buffer = new byte[10000];
                int readM;

                while (true)
                {
                    readM = Dekompresovanje.Read(buffer, 0, 10000);
                    if (readM == 0)
                        break;
                    decompressedStream.Write(buffer, 0, readM);
                }
                Dekompresovanje.Close();

                decompressedStream.Flush();
                // Rewound so the StreamReader reads the text from the beginning.
                decompressedStream.Position = 0;


                // With no encoding given, the reader decodes UTF-8 unless a byte order mark names
                // another encoding.
                StreamReader sr = new StreamReader(decompressedStream);


                dekriptovanStream.Flush();
          
                decript = sr.ReadToEnd();


                sr.Close();
                decompressedStream.Close();
                dekriptovanStream.Close();


                filestream.Close();

            }

            catch (Exception ex)
            {

                // Any exception ends the process rather than returning a partial result.
                System.Diagnostics.Process current = System.Diagnostics.Process.GetCurrentProcess();
                current.Kill();

            }
            return decript;
        }

        /// <summary>
        /// Encrypts a file as raw DES with no compression. To be readable by DecryptFile or
        /// DecryptToDesktop, the input must already be GZip data.
        /// </summary>
        private void EncryptFile(string filename, string outName, string password)
        {

            FileStream filestream = new FileStream(filename, FileMode.Open, FileAccess.Read);

            FileStream outputfilestream = new FileStream(outName, FileMode.OpenOrCreate, FileAccess.Write);
            // OpenOrCreate keeps an existing file's old length. Truncating to 0 stops stale bytes
            // from trailing the new ciphertext.
            outputfilestream.SetLength(0);
            byte[] read = new byte[1000];
            int numreed = 1;


            // Initialize the crypto provider.
            DES DES = new DESCryptoServiceProvider();
            byte[] salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

            // A fixed (zero) IV, the same for encrypting and decrypting.
            DES.IV = new byte[8];
            byte[] IV = DES.IV;

            // Create a Key based on password (salt) and the IV
            // return a 64 bit Key.
            PasswordDeriveBytes pwdBytes =
                new PasswordDeriveBytes(password, salt);
            // Must use the same password, salt and IV as the decrypting side, or decryption fails
            // on padding.
            byte[] key = pwdBytes.CryptDeriveKey("DES", "SHA1", 0, IV);

            // Create an encrypting stream based on our key/IV.
            CryptoStream encStream = new CryptoStream(outputfilestream,
                DES.CreateEncryptor(key, IV), CryptoStreamMode.Write);

            // While we've not reached the end of our input file...
            while (numreed != 0)
            {
                // Read the next block of data from our file...
                numreed = filestream.Read(read, 0, 1000);

                // ...and write it to our encrypted file.
                encStream.Write(read, 0, numreed);

            }

            // Close our streams.
            encStream.Flush();
            outputfilestream.Flush();
            filestream.Flush();
            // Closing the CryptoStream writes the final padded block and closes outputfilestream
            // too, so the explicit closes after it find the stream already closed.
            encStream.Close();
            outputfilestream.Close();
            filestream.Close();


        }

        /// <summary>
        /// Encrypts the UTF-8 bytes of a string with the built-in password. PKCS7 padding rounds
        /// the length up to a multiple of 8: a 5-byte input gives 8 bytes of ciphertext, and an
        /// 8-byte input gives 16.
        /// </summary>
        private byte[] EncryptString(string str_in)
        {
            MemoryStream plainStream = new MemoryStream();
            plainStream.SetLength(0);

            MemoryStream encriptovanStream = new MemoryStream();
            encriptovanStream.SetLength(0);


            // Convert our string to an array of Bytes.
            byte[] bytIn = System.Text.Encoding.UTF8.GetBytes(str_in);


            // Write the plain bytes into a memory stream.
            plainStream.Write(bytIn, 0, bytIn.Length);
            // Because we've written to the MemoryStream, we need to 
            // Seek back to the beginning in order to read it back.
            plainStream.Flush();
            // Rewinds after writing so the copy loop reads the plaintext from the start.
            plainStream.Seek(0, SeekOrigin.Begin);



            byte[] read = new byte[1000];

            int numreed = 1;


            // Initialize the crypto provider.
            DES DES = new DESCryptoServiceProvider();
            byte[] salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

            // A fixed (zero) IV, the same for encrypting and decrypting.
            DES.IV = new byte[8];
            byte[] IV = DES.IV;

            // This built-in password is shared with DecryptBytes, which is why the two methods
            // reverse each other.
            byte[] password = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER");

            // Create a Key based on password (salt) and the IV
            // return a 64 bit Key.
            PasswordDeriveBytes pwdBytes =
                new PasswordDeriveBytes(password, salt);
            // Uses the byte[] password overload, so the key depends on these exact ASCII bytes.
            byte[] key = pwdBytes.CryptDeriveKey("DES", "SHA1", 0, IV);

            // Create an encrypting stream based on our key/IV.
            CryptoStream encStream = new CryptoStream(encriptovanStream,
                DES.CreateEncryptor(key, IV), CryptoStreamMode.Write);

            // While we've not reached the end of our input...
            while (numreed != 0)
            {
                // Read the next block of data...
                numreed = plainStream.Read(read, 0, 1000);

                // ...and write it to our encrypted stream.
                encStream.Write(read, 0, numreed);

            }

            encStream.Flush();
            // Writes the padded last block. Without it, ciphertext shorter than a full final block
            // would be missing.
            encStream.FlushFinalBlock();
            encriptovanStream.Flush();
            plainStream.Flush();
            // Rewinds so the copy loop below reads the ciphertext from the first byte.
            encriptovanStream.Seek(0, SeekOrigin.Begin);



            List<byte> ListOfReadBytes = new List<byte>();
            numreed = 1;
            int i;
            while (numreed != 0)
            {


                numreed = encriptovanStream.Read(read, 0, 1000);
                for (i = 0; i < numreed; i++)
                {
                    ListOfReadBytes.Add(read[i]);
                }

            }

            // The loop above copies the stream in 1000-byte chunks, byte by byte, into this array.
            byte[] encryptedBytes = ListOfReadBytes.ToArray();
            encStream.Close();
            encriptovanStream.Close();
            plainStream.Close();
            return encryptedBytes;
        }

        /// <summary>
        /// Decrypts bytes produced by EncryptString and decodes them as UTF-8. It has no try block,
        /// so a CryptographicException from bad padding, meaning a wrong key or a corrupt input,
        /// reaches the caller.
        /// </summary>
        private string DecryptBytes(byte[] encr_bytes)
        {

            MemoryStream encryptedStream = new MemoryStream();
            encryptedStream.SetLength(0);

            MemoryStream dekriptovanStream = new MemoryStream();
            dekriptovanStream.SetLength(0);

            encryptedStream.Write(encr_bytes, 0, encr_bytes.Length);
            encryptedStream.Flush();
            // Rewinds so the decrypt loop reads the ciphertext from the start.
            encryptedStream.Seek(0, SeekOrigin.Begin);

            byte[] read = new byte[1000];


            int numreed = 1;


            // Initialize the crypto provider.
            DES DES = new DESCryptoServiceProvider();
            byte[] salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");
            DES.IV = new byte[8];
            byte[] IV = DES.IV;

            byte[] password = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER");

            // Create a Key based on our password (and salt).
            PasswordDeriveBytes pwdBytes =
                new PasswordDeriveBytes(password, salt);

            byte[] key = pwdBytes.CryptDeriveKey("DES", "SHA1", 0, IV);

            // Create a decrypting stream based on our key/IV.
            CryptoStream decStream = new CryptoStream(dekriptovanStream,
                DES.CreateDecryptor(key, IV), CryptoStreamMode.Write);

            // While we've not reached the end of our encrypted data...
            while (numreed != 0)
            {
                // Read the next block from the encrypted data...
                numreed = encryptedStream.Read(read, 0, 1000);

                // ...and write the decrypted contents to stream.
                decStream.Write(read, 0, numreed);

            }

            decStream.Flush();
            // Strips the PKCS7 padding. A 16-byte ciphertext whose last block carries 3 padding
            // bytes leaves 13 plaintext bytes.
            decStream.FlushFinalBlock();
            dekriptovanStream.Flush();
            encryptedStream.Flush();
            dekriptovanStream.Seek(0, SeekOrigin.Begin);




            List<byte> ListOfReadBytes = new List<byte>();
            numreed = 1;
            int i;
            while (numreed != 0)
            {


                numreed = dekriptovanStream.Read(read, 0, 1000);
                for (i = 0; i < numreed; i++)
                {
                    ListOfReadBytes.Add(read[i]);
                }

            }


            // Bytes that are not valid UTF-8 become replacement characters instead of throwing.
            string outstr = System.Text.Encoding.UTF8.GetString(ListOfReadBytes.ToArray());


            decStream.Close();
            dekriptovanStream.Close();
            encryptedStream.Close();


            return outstr;


        }
        /// <summary>
        /// Builds a device string from three WMI queries and returns its MD5 hex. Each query's
        /// exception is swallowed and leaves that part empty.
        /// </summary>
        private string GetDeviceIdentifier()
        {
            string cpuInfo = "";
            string hddInfo = "";
            string mobos = "";
            ManagementObjectSearcher mbs;

            // PROCESSOR ID
            try
            {
                mbs = new ManagementObjectSearcher("select ProcessorId from Win32_Processor");
                foreach (ManagementObject mo in mbs.Get())
                {
                    foreach (PropertyData pd in mo.Properties)
                    {
                        if (pd.Value != null)
                        {
                            // Every processor's non-null ProcessorId overwrites the last, so on a
                            // machine with several processors the last one enumerated wins.
                            cpuInfo = pd.Value.ToString();
                        }
                    }
                }
            }
            catch (Exception ex) { }

            // HDD ID
            try
            {
                mbs = new ManagementObjectSearcher("select SerialNumber from Win32_DiskDrive");
                bool hddFound = false;
                foreach (ManagementObject mo in mbs.Get())
                {
                    foreach (PropertyData pd in mo.Properties)
                    {
                        if (pd.Value != null)
                        {
                            // The first non-null disk serial is kept, and both loops stop there.
                            hddInfo = pd.Value.ToString();
                            hddFound = true;
                            break;
                        }
                    }
                    if (hddFound)
                        break;
                }
            }
            catch (Exception ex) { }

            // NETWORK ADAPTER 
            try
            {
                mbs = new ManagementObjectSearcher("select AdapterType, MACAddress from Win32_NetworkAdapter");
                foreach (ManagementObject mo in mbs.Get())
                {
                    bool eth = false;
                    foreach (PropertyData pd in mo.Properties)
                    {
                        // eth is true only if AdapterType is visited before MACAddress in the
                        // property list and contains "ethernet" in any case.
                        if (pd.Name == "AdapterType" && pd.Value != null && pd.Value.ToString().ToLower().Contains("ethernet"))
                            eth = true;
                        // For such an adapter, each MAC is appended as "[mac]". Example:
                        // ProcessorId "P1", serial "S2" and two Ethernet MACs A and B give the
                        // input "P1S2[A][B]" for hashing.
                        if (pd.Name == "MACAddress" && pd.Value != null)
                            if (eth)
                                mobos += "[" + pd.Value.ToString() + "]";
                    }

                }
            }
            catch (Exception ex) { }

            // COMBINE VALUES
            string result = cpuInfo + hddInfo + mobos;
            string ret = DX12(result);

            // A fingerprint equal to this fixed hash ends the process instead of being returned.
            if (ret == "d41d8cd98f00b204e9800998ecf8427e")
            {
                System.Diagnostics.Process current = System.Diagnostics.Process.GetCurrentProcess();
                current.Kill();
            }

            return ret;
        }
        public string CX19()
        {
            return GetDeviceIdentifier();
        }
        /// <summary>
        /// Returns the MD5 of the input as 32 lowercase hex characters. It encodes with
        /// Encoding.Default, the system code page, so non-ASCII input can hash differently on
        /// machines with other code pages.
        /// </summary>
        public static string DX12(string input)
        {

            MD5 md5 = MD5.Create();
            byte[] bytes = md5.ComputeHash(Encoding.Default.GetBytes(input));

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                // "x2" writes each byte as two lowercase hex digits, so 10 becomes "0a" and the
                // leading zero is kept.
                sb.Append(bytes[i].ToString("x2"));
            }

            return sb.ToString();
        }
        /// <summary>
        /// Hashes a file's contents with MD5 into lowercase hex. Any failure, such as a missing or
        /// locked file, kills the process.
        /// </summary>
        public static string DX10(string file)
        {
            try
            {
                FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read);
                MD5 md5 = MD5.Create();
                byte[] bytes = md5.ComputeHash(fs);
                fs.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    sb.Append(bytes[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Process current = System.Diagnostics.Process.GetCurrentProcess();
                current.Kill();

                // Needed so every code path returns a value, although Kill has already been
                // called.
                return "";
            }

        }

        public static bool EX7(string file, string hash)
        {
            string ret = DX10(file);
            StringComparer sc = StringComparer.OrdinalIgnoreCase;

            // Ordinal comparison that ignores case, so an uppercase expected hash still matches
            // DX10's lowercase output.
            if (sc.Compare(ret, hash) == 0)
                return true;
            return false;
        }
        /// <summary>
        /// Same check as EX7, but hashes a string with DX12 instead of reading a file.
        /// </summary>
        public static bool MatchesHash(string input, string hash)
        {
            string ret = DX12(input);
            StringComparer sc = StringComparer.OrdinalIgnoreCase;

            if (sc.Compare(ret, hash) == 0)
                return true;
            return false;
        }
    }
}
