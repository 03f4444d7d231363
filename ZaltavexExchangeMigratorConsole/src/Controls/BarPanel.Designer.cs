namespace Zaltavex.ExchangeMigratorConsole.Controls
{
  partial class BarPanel
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BarPanel));
      this.layoutMain = new System.Windows.Forms.TableLayoutPanel();
      this.pbMainImage = new System.Windows.Forms.PictureBox();
      this.lbText = new System.Windows.Forms.Label();
      this.layoutMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbMainImage)).BeginInit();
      this.SuspendLayout();
      // 
      // layoutMain
      // 
      this.layoutMain.ColumnCount = 1;
      this.layoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.layoutMain.Controls.Add(this.pbMainImage, 0, 0);
      this.layoutMain.Controls.Add(this.lbText, 0, 1);
      this.layoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.layoutMain.Location = new System.Drawing.Point(0, 0);
      this.layoutMain.Margin = new System.Windows.Forms.Padding(0);
      this.layoutMain.Name = "layoutMain";
      this.layoutMain.RowCount = 2;
      this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70F));
      this.layoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
      this.layoutMain.Size = new System.Drawing.Size(150, 150);
      this.layoutMain.TabIndex = 0;
      // 
      // pbMainImage
      // 
      this.pbMainImage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.pbMainImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.pbMainImage.Image = ((System.Drawing.Image)(resources.GetObject("pbMainImage.Image")));
      this.pbMainImage.Location = new System.Drawing.Point(0, 0);
      this.pbMainImage.Margin = new System.Windows.Forms.Padding(0);
      this.pbMainImage.Name = "pbMainImage";
      this.pbMainImage.Size = new System.Drawing.Size(150, 105);
      this.pbMainImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.pbMainImage.TabIndex = 2;
      this.pbMainImage.TabStop = false;
      // 
      // lbText
      // 
      this.lbText.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.lbText.AutoSize = true;
      this.lbText.Location = new System.Drawing.Point(57, 121);
      this.lbText.Name = "lbText";
      this.lbText.Size = new System.Drawing.Size(35, 13);
      this.lbText.TabIndex = 3;
      this.lbText.Text = "label1";
      // 
      // BarPanel
      // 
      this.Controls.Add(this.layoutMain);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "BarPanel";
      this.layoutMain.ResumeLayout(false);
      this.layoutMain.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbMainImage)).EndInit();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.TableLayoutPanel layoutMain;
    private System.Windows.Forms.PictureBox pbMainImage;
    private System.Windows.Forms.Label lbText;
  }
}
