/*
 * Keeps a single shared set of seven named 80x40 icons cut from a sprite sheet embedded in the
 * assembly. Initialize must run once before GetIcon(name), since it fills the map that the lookups
 * read. A second call would throw on the duplicate keys, and an unknown name throws
 * KeyNotFoundException. Two static helpers stand apart from the map: one loads an Icon from a
 * manifest resource, and one returns a greyscale copy of a bitmap.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

namespace Zaltavex.ExchangeMigratorConsole.Tools
{
    public class ImageHelper
    {
        private ImageHelper()
        {
        }

        public static ImageHelper Instance
        {
            get
            {
                return Nested.instance;
            }
        }

        public void Initialize()
        {
            Stream manifestResource = Assembly.GetExecutingAssembly().GetManifestResourceStream( "Zaltavex.ExchangeMigratorConsole.Resources.allicons.png");
            Image fullBitmap = new Bitmap(manifestResource);
            // Arguments are a column and row in the sheet; see the private GetIcon for how they
            // map to pixels.
            m_icons.Add("info", GetIcon(fullBitmap, 9, 2));
            m_icons.Add("source", GetIcon(fullBitmap, 5, 5));
            m_icons.Add("target", GetIcon(fullBitmap, 1, 6));
            m_icons.Add("selection", GetIcon(fullBitmap, 7, 1));
            m_icons.Add("review", GetIcon(fullBitmap, 9, 1));
            m_icons.Add("migration", GetIcon(fullBitmap, 3, 3));
            m_icons.Add("summary", GetIcon(fullBitmap, 3, 6));
            // The tiles are copies, so the sheet and its stream are no longer needed.
            fullBitmap.Dispose();
            manifestResource.Dispose();
        }

        public Image GetIcon( string name )
        {
            return m_icons[name];
        }

        /// <summary>
        /// Copies one tile into a new 32-bit ARGB bitmap. Columns are 80 pixels wide, and the tile
        /// top is y*50 + (y-1)*30, which is y*80 - 30, so rows sit 80 pixels apart starting at 50.
        /// For example, (9, 2) reads the rectangle at left 720, top 130, size 80x40.
        /// </summary>
        private Bitmap GetIcon( Image img, int x, int y )
        {
            var icon = new Bitmap(80, 40, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(icon))
            {
                g.DrawImage(img, new Rectangle(0,0,80,40), new Rectangle(x * 80, (y * 50) + ((y-1) * 30), 80, 40), GraphicsUnit.Pixel );
            }

            return icon;
        }

        private Dictionary<string, Image> m_icons = new Dictionary<string, Image>();


        /// <summary>
        /// iconName must be the full manifest resource name, in the same form as the sheet name
        /// used in Initialize.
        /// </summary>
        public static Icon GetIconFromResources( string iconName )
        {
            Stream manifestResource =
                Assembly.GetExecutingAssembly().GetManifestResourceStream(iconName);
            return new Icon(manifestResource);
        }

        /// <summary>
        /// Returns a new bitmap of the same size and leaves the original untouched. Both are locked
        /// as 32-bit ARGB, so every pixel is four bytes in the order blue, green, red, alpha,
        /// whatever the source format.
        /// </summary>
        public static Bitmap ImageToGrey(Bitmap original)
        {
            Bitmap newBitmap = new Bitmap(original.Width, original.Height);
            //very important otherwise FORMAT.lock("cant convert bitmarp cause pixel format missmatch");
            BitmapData originalData = original.LockBits(new Rectangle(0, 0, original.Width, original.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            BitmapData greyData = newBitmap.LockBits(new Rectangle(0, 0, original.Width, original.Height), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            //bytes per pixel
            int pixSize = 4;
            unsafe
            {
                for (int y = 0; y < original.Height; y++)
                {
                    //copy row – scans – iterate
                    byte* row = (byte*)originalData.Scan0 + (y * originalData.Stride);
                    byte* destrow = (byte*)greyData.Scan0 + (y * greyData.Stride);
                    for (int x = 0; x < original.Width; x++)
                    {
                        //copy colum
                        byte color = (byte)(row[x * pixSize] * 0.11 + row[x * pixSize + 1] * 0.59 + row[x * pixSize + 2] * 0.3);
                        destrow[x * pixSize] = color;
                        destrow[x * pixSize + 1] = color;
                        destrow[x * pixSize + 2] = color;
                        // Alpha is copied unchanged, so transparent areas stay transparent.
                        destrow[x * pixSize + 3] = row[x * pixSize + 3];
                    }
                }
                newBitmap.UnlockBits(greyData);
                original.UnlockBits(originalData);
            }
            return newBitmap;
        }

        private class Nested
        {
            internal static readonly ImageHelper instance;

            static Nested()
            {
                instance = new ImageHelper();
            }
        }
    }
}
