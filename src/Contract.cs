/*
 * A single shared instance, built in the static constructor, reads the encrypted note text once
 * through CX12.CX15. It then hands out that text with its FDD_files references rewritten, plus a
 * product password that CX14 decodes from a byte array.
 */
using System;
using System.Windows.Forms;

namespace GalriRex
{
    class Contract
    {
        public static Contract Instance;
        static Contract()
        {
            Instance = new Contract();
        }


        public string GetProductPassword()
        {
            return CX12.CX15.CX14(new byte[] { 7, 141, 0, 167, 85, 179, 232, 102, 69, 139, 75, 1, 17, 196, 205, 95, 103, 135, 23, 16, 226, 208, 203, 102, 15, 116, 117, 120, 239, 136, 241, 23 });
        }

        
        #region Ugovor

        string notetext = "";
        private void LoadNoteText()
        {
            notetext = CX12.CX15.ReadEncryptedFile(CX12.CX15.CX14(new byte[] { 67, 75, 1, 240, 214, 246, 114, 88 }), CX12.CX15.CX14(new byte[] { 75, 37, 157, 206, 125, 43, 202, 114, 92, 112, 192, 171, 253, 144, 7, 87, 91, 114, 183, 31, 169, 160, 240, 48, 195, 204, 224, 140, 26, 10, 142, 159, 68, 147, 96, 58, 180, 34, 30, 68 }));
        }
        #endregion Ugovor

        #region NoteText
        public Contract()
        {
            // Any exception from reading the note escapes the first use of Contract.Instance,
            // since this runs inside the static constructor.
            LoadNoteText();
        }
        
        public string GetNoteText()
        {
            string full = "file:///" + Environment.CurrentDirectory + "\\FDD_files";
            return notetext.Replace("FDD_files", full);
        }
        #endregion NoteText

    }
}
