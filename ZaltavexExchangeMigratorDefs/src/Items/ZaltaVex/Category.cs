using System;
using System.Text;

namespace Zaltavex.ExchangeMigratorDefs.Items.ZaltaVex
{
  public class Category
  {
    public string Name { get; private set; }
    public string Color { get; private set; }

    public Category(string name, string color)
    {
      this.Name = name;
      this.Color = color;
    }

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("tagname=");
      sb.Append(Encode(this.Name));
      sb.Append("&tagcolor=");
      sb.Append(Encode(this.Color));
      return sb.ToString();
    }

    /// <summary>
    /// Bytes from 33 to 127 are kept as they are, except the reserved "%", ampersand and "=".
    /// All other bytes, including the space and UTF-8 multibyte bytes, become "%" plus hex with
    /// no padding, so byte 9 is written as "%9" rather than "%09".
    /// </summary>
    public static string Encode(string str)
    {
      StringBuilder sb = new StringBuilder();
      // A null str throws here.
      byte[] byStr = System.Text.Encoding.UTF8.GetBytes(str);
      foreach (byte b in byStr)
      {
        if ((b > 32) && (b < 128) && (b != '%') && (b != '&') && (b != '='))
          sb.Append(System.Convert.ToChar(b));
        else
        {
          sb.Append("%");
          sb.Append(b.ToString("X"));
        }
      }
      return (sb.ToString());
    }
  }
}
