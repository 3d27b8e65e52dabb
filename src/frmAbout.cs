/*
 * About dialog with the product name and version, a read-only text box that the caller fills, and
 * a Purchase button that opens the vendor page. OK serves as both the Accept and the Cancel
 * button, so Enter or Esc closes the dialog.
 */
using System.Windows.Forms;

namespace MyNetworkConnections
{
	//About box; Form1 fills in the registration text and shows the purchase button while unregistered
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblProduct;
		public System.Windows.Forms.TextBox textBoxDescription;
		public System.Windows.Forms.Button btnPurchase;
		private System.Windows.Forms.Button btnOK;

		public frmAbout()
		{
			InitializeComponent();
			lblProduct.Text = Application.ProductName + "  v." + Application.ProductVersion;
		}

		//purchase license: the same page as the main window's status-bar label
		private void btnPurchase_Click(object sender, System.EventArgs e)
		{
			Browser.Open("https://vendor.example/purchase?mytcpconnections");
		}

		private void InitializeComponent()
		{
			this.lblProduct = new System.Windows.Forms.Label();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.btnPurchase = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblProduct
			// 
			this.lblProduct.AutoSize = true;
			this.lblProduct.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblProduct.Location = new System.Drawing.Point(12, 12);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.TabIndex = 0;
			// 
			// textBoxDescription
			// 
			this.textBoxDescription.Location = new System.Drawing.Point(12, 45);
			this.textBoxDescription.Multiline = true;
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.ReadOnly = true;
			this.textBoxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxDescription.Size = new System.Drawing.Size(360, 130);
			this.textBoxDescription.TabIndex = 1;
			// 
			// btnPurchase
			// 
			this.btnPurchase.Location = new System.Drawing.Point(12, 187);
			this.btnPurchase.Name = "btnPurchase";
			this.btnPurchase.Size = new System.Drawing.Size(100, 25);
			this.btnPurchase.TabIndex = 2;
			this.btnPurchase.Text = "Purchase";
			this.btnPurchase.Click += new System.EventHandler(this.btnPurchase_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(297, 187);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 25);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			// 
			// frmAbout
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(384, 224);
			this.Controls.Add(this.lblProduct);
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.btnPurchase);
			this.Controls.Add(this.btnOK);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
