using System;
using System.Windows.Forms;

namespace GalriRex
{
    class BX1
    {
        public static BX1 DX1;
        static BX1()
        {
            DX1 = new BX1();
        }


        public string DX3()
        {
            return CX12.CX15.CX14(new byte[] { 7, 141, 0, 167, 85, 179, 232, 102, 69, 139, 75, 1, 17, 196, 205, 95, 103, 135, 23, 16, 226, 208, 203, 102, 15, 116, 117, 120, 239, 136, 241, 23 });
        }

        
        #region Ugovor

        string notetext = "";
        private void LoadNoteText()
        {
            notetext = CX12.CX15.DX18(CX12.CX15.CX14(new byte[] { 67, 75, 1, 240, 214, 246, 114, 88 }), CX12.CX15.CX14(new byte[] { 75, 37, 157, 206, 125, 43, 202, 114, 92, 112, 192, 171, 253, 144, 7, 87, 91, 114, 183, 31, 169, 160, 240, 48, 195, 204, 224, 140, 26, 10, 142, 159, 68, 147, 96, 58, 180, 34, 30, 68 }));
        }
        #endregion Ugovor

        #region CX1
        public BX1()
        {
            LoadNoteText();
        }
        
        public string BX3()
        {
            string full = "file:///" + Environment.CurrentDirectory + "\\FDD_files";
            string text = notetext.Replace("FDD_files", full);
            return text;
        }
        #endregion CX1

    }
}
