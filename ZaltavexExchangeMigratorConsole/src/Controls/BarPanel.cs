/*
 * A tile that shows an image above a text label and switches between an active look (Lavender
 * background, original bitmap) and an inactive look (LightSteelBlue background, grey copy of the
 * bitmap). SetImage stores both bitmaps and reapplies the current state, so it can be called
 * before or after Active.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Zaltavex.ExchangeMigratorConsole.Controls
{
  public partial class BarPanel : UserControl
  {
    public BarPanel()
    {
      InitializeComponent();
      // Starts inactive. Until SetImage is called the inactive bitmap is null, so this clears the
      // image loaded by InitializeComponent.
      Active(false);
    }

    public void SetText(string text)
    {
      this.lbText.Text = text;
    }

    public void SetImage(Image image)
    {
      // An image that is not a Bitmap becomes null here, and so does the grey copy built from it.
      this.m_activeImage = image as Bitmap;
      this.m_inactiveImage = Tools.ImageHelper.ImageToGrey(this.m_activeImage);
      this.pbMainImage.Image = this.m_activeImage;
      // Reapplies the stored state so an inactive tile shows the grey copy at once.
      Active(this.m_isActive);
    }

    public void Active(bool isActive)
    {
      this.m_isActive = isActive;

      if (isActive)
      {
        Color activeColor = Color.FromKnownColor(KnownColor.Lavender);
        this.pbMainImage.BackColor = activeColor;
        this.lbText.BackColor = activeColor;
        this.BackColor = activeColor;

        this.pbMainImage.Image = this.m_activeImage;

      }
      else
      {
        Color inactiveColor = Color.FromKnownColor(KnownColor.LightSteelBlue);
        this.pbMainImage.BackColor = inactiveColor;
        this.lbText.BackColor = inactiveColor;
        this.BackColor = inactiveColor;

        this.pbMainImage.Image = this.m_inactiveImage;
      }
    }

    private Bitmap m_activeImage;
    private Bitmap m_inactiveImage;

    private bool m_isActive;
  }
}
