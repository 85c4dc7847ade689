/*
 * Builds a window with a zoomed image on top, the note text in a browser and a serial entry row at
 * the bottom. OK stores the serial in CX1.CX2 and checks it with DX17. Only when the check passes
 * does it set licState and call DecryptProduct with the contract's product password.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GalriRex
{
    class MainForm : Form
    {
        private TextBox serialBox = new TextBox();

        public MainForm()
        {
            Text = "GalriRex";
            Icon = Properties.Resources.CKCompatible7;
            ClientSize = new Size(640, 480);

            PictureBox picture = new PictureBox();
            picture.Image = Properties.Resources.electronic_franchising;
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            picture.Dock = DockStyle.Top;

            WebBrowser contract = new WebBrowser();
            contract.DocumentText = Contract.Instance.GetNoteText();
            contract.Dock = DockStyle.Fill;

            Button unlock = new Button();
            unlock.Text = "OK";
            unlock.Dock = DockStyle.Right;
            unlock.Click += Unlock_Click;

            serialBox.Dock = DockStyle.Fill;

            Panel serialPanel = new Panel();
            // The row is as tall as the button's default height, so the single button fits.
            serialPanel.Height = unlock.Height;
            serialPanel.Dock = DockStyle.Bottom;
            serialPanel.Controls.Add(serialBox);
            // The button is added last, so it docks Right first and the text box fills the
            // remaining width.
            serialPanel.Controls.Add(unlock);

            // The last-added control docks first: the panel takes the bottom, the picture the top,
            // and the browser fills what is left.
            Controls.Add(contract);
            Controls.Add(picture);
            Controls.Add(serialPanel);
        }

        private void Unlock_Click(object sender, EventArgs e)
        {
            // The serial must be stored before the check, because DX17 reads CX1.CX2.serialN and
            // takes no argument.
            CX1.CX2.serialN = serialBox.Text;
            if (!CX1.CX2.DX17())
            {
                MessageBox.Show("The serial number is not valid.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // On failure, licState keeps its value and nothing is decrypted.
                return;
            }

            CX1.CX2.licState = true;
            CX12.CX15.DecryptProduct(Contract.Instance.GetProductPassword());
        }
    }
}
