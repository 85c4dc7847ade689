/*
 * Checks a license file and answers whether a serial number is licensed. Building an AX1, which
 * happens for the static AX2 instance, first compares the MD5 of a file with a stored hash and
 * ends the process on a mismatch. Only after that check passes does it deserialize the same file
 * into a list of hashed serials. AX5 hashes a serial with CX12.DX12, and AX6 looks that hash up in
 * the loaded list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace GalriRex
{
    class AX1
    {
        /// <summary>
        /// Creating this instance runs CheckLicenseFile, so the first use of AX1 starts the file
        /// check.
        /// </summary>
        public static AX1 AX2 = new AX1();
        private List<string> serialHashes = new List<string>();
        
        /// <summary>
        /// Field initializers run before the constructor body, so this expected file hash is set
        /// before CheckLicenseFile compares against it.
        /// </summary>
        string hashHWID = CX12.CX15.CX14(new byte[] { 253, 97, 180, 13, 68, 206, 49, 97, 239, 106, 218, 242, 192, 219, 20, 16, 85, 222, 203, 148, 211, 154, 154, 154, 139, 34, 223, 88, 33, 87, 177, 178, 237, 94, 47, 214, 146, 229, 166, 254 });

        public AX1()
        {
            CheckLicenseFile();
        }
     
        public bool AX5(string serialN)
        {
            // DX12 yields 32 lowercase hex characters, the form AX6 looks up.
            return AX6(CX12.DX12(serialN));
        }
              
        public bool AX6(string serialN_hash)
        {
            // List.Contains compares with case, so stored entries must be lowercase hex to match
            // DX12 output.
            if (serialHashes.Contains(serialN_hash))
                return true;
            else
                return false;
        }
        
        private void CheckLicenseFile()
        {
            

            // This is the same byte array that LoadSerialHashes decodes, so the file whose hash is
            // checked is the file that is then read.
            if (!CX12.EX7(CX12.CX15.CX14(new byte[] { 44, 237, 188, 77, 125, 32, 198, 191 }), hashHWID))
            {
               
                MessageBox.Show(CX12.CX15.CX14(new byte[] { 109, 145, 204, 200, 54, 61, 111, 9, 229, 207, 27, 0, 225, 1, 44, 226, 48, 69, 189, 161, 46, 209, 168, 0, 138, 34, 42, 210, 126, 201, 248,221 }), CX12.CX15.CX14(new byte[] { 243, 31, 114, 16, 164, 149, 36, 225, 118, 164, 101, 168, 67, 113, 46, 126 }), MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Diagnostics.Process current = System.Diagnostics.Process.GetCurrentProcess();
                // Killing the process here means LoadSerialHashes never runs on a file whose hash
                // does not match.
                current.Kill();
            }

            serialHashes = LoadSerialHashes();
        }
              
        private List<string> LoadSerialHashes()
        {
            List<string> p = null;

            // The finally block closes this stream whether or not deserialization succeeds.
            FileStream fs = new FileStream(CX12.CX15.CX14(new byte[] { 44, 237, 188, 77, 125, 32, 198, 191 }), FileMode.Open);

            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new StringListBinder();
                // The root object must be a List<string>. A SerializationException, including one
                // raised by the binder, leaves p null and is swallowed.
                p = (List<string>)formatter.Deserialize(fs);
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
            }
            finally
            {
                fs.Close();
            }

            return p;
        }

        private sealed class StringListBinder : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>
            /// Accepts only string, string[] and List&lt;string&gt; type names. Any other type in
            /// the stream throws, so the file can hold nothing but a list of strings.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == "System.String")
                    return typeof(string);
                if (typeName == "System.String[]")
                    return typeof(string[]);
                if (typeName != null && typeName.StartsWith("System.Collections.Generic.List`1[[System.String,", StringComparison.Ordinal))
                    return typeof(List<string>);
                throw new System.Runtime.Serialization.SerializationException("Unexpected type: " + typeName);
            }
        }
    }
}
