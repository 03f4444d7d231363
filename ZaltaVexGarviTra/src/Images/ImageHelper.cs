/*
 * Loads images and icons embedded as manifest resources, cuts tiles out of a resource sprite sheet
 * and makes greyscale copies of bitmaps. The static loaders read from the assembly that calls them
 * unless an assembly is passed, and they return null when the resource is absent. The singleton
 * Instance also holds a name-to-image map that GetIcon(string) reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.IO;
using System.Reflection;
using System.Drawing.Imaging;

namespace Zaltavex.GarviTra.Images
{
    public class ImageHelper
    {
        class Nested
        {
          static Nested()
          {
          }

          /// <summary>
          /// The empty static constructor makes this field initialize on the first access of
          /// Instance rather than earlier.
          /// </summary>
          internal static readonly ImageHelper instance = new ImageHelper();
        }        

        private Dictionary<string, Image> m_icons = new Dictionary<string, Image>();

        private ImageHelper()
        {

        }

        /// <summary>
        /// Wraps a native icon handle created from the bitmap.
        /// </summary>
        Icon CreateIcon(Bitmap img)
        {
            return Icon.FromHandle(img.GetHicon());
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
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a name that is not in the map.
        /// </summary>
        public Image GetIcon( string name )
        {
            return m_icons[name];
        }

        /// <summary>
        /// Copies an 80 by 40 tile into a new 32-bit ARGB bitmap, or returns null if the sheet
        /// resource is missing.
        /// </summary>
        public Bitmap GetIcon(int x, int y)
        {
            string name = @"Zaltavex.ExchangeMigratorConsole.Resources.allicons.png";
            Bitmap retImage = null;
            // The sheet is a resource of the assembly that calls GetIcon, not of this library.
            using (Image sheetImage = ImageHelper.GetImageFromResources(name, Assembly.GetCallingAssembly()))
            if(sheetImage!=null)
            {
                retImage = new Bitmap(80, 40, PixelFormat.Format32bppArgb);
                using (Graphics graphics = Graphics.FromImage ( retImage ))
                {
                    // Columns are 80 pixels apart, and a tile's top edge is y*50+(y-1)*30. Rows 1,
                    // 2 and 3 therefore start at 50, 130 and 210, which are 80 pixels apart. For
                    // example, x 2 and y 1 read the tile at 160, 50.
                    graphics.DrawImage(sheetImage, new System.Drawing.Rectangle( 0, 0, 80, 40 ), new System.Drawing.Rectangle( x*80, y*50+(y-1)*30, 80, 40 ), System.Drawing.GraphicsUnit.Pixel );
                }
            }            
            return retImage;
        }

        public static System.Drawing.Image GetImageFromResources(string imageName, Assembly myAssembly = null)
        {            
            System.Drawing.Image retVal = null;
            // Here GetCallingAssembly is the assembly that called GetImageFromResources, so a
            // resource in another assembly needs myAssembly passed in.
            myAssembly = myAssembly ?? System.Reflection.Assembly.GetCallingAssembly();
            if ( myAssembly != null )
            {                
                System.IO.Stream myStream = myAssembly.GetManifestResourceStream(imageName);
                if ( myStream != null)
                {
                    // A copy, because a bitmap read from a stream needs that stream as long as it lives.
                    using (var streamImage = new Bitmap(myStream))
                    {
                        retVal = new Bitmap(streamImage);
                    }
                    // The stream can be released here because retVal no longer reads from it.
                    myStream.Dispose();
                }
            }
            return retVal;
        }

        public static Icon GetIconFromResources(string iconName)
        {            
            Icon retVal = null;
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetCallingAssembly();
            if (myAssembly != null)
            {
                // The name must match a manifest resource name exactly; no match returns null.
                System.IO.Stream myStream = myAssembly.GetManifestResourceStream(iconName);
                if (myStream != null)
                {
                    retVal = new Icon(myStream);
                    myStream.Dispose();
                    myStream = null;
                }
            }
            return retVal;
        }
        
        /// <summary>
        /// Returns a new bitmap of the same size in which each pixel's blue, green and red take one
        /// weighted grey value and alpha is copied; original is only read. The build must have
        /// unsafe code enabled.
        /// </summary>
        public static Bitmap ImageToGrey(Bitmap original)
        {
            int width = original.Width;
            int height = original.Height;

            Bitmap retImage = new Bitmap(width, height);
            //lock the original bitmap in memory
            unsafe
            {
                // Both bitmaps are locked as 32-bit ARGB, so every pixel is four bytes whatever
                // the source format.
                BitmapData originalData = original.LockBits(
                   new System.Drawing.Rectangle(0, 0, original.Width, original.Height),
                   ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

                BitmapData newData = retImage.LockBits( new System.Drawing.Rectangle(0, 0, width, height),
                   ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

                //set the number of bytes per pixel
                int pixelSize = 4;

                // Each row starts at Scan0 plus y times Stride, because rows can be padded beyond
                // width times four bytes.
                for (int y = 0; y < height; y++)
                {
                //get the data from the original image
                byte* oRow =    (byte*)originalData.Scan0 + (y * originalData.Stride);

                //get the data from the new image
                byte* nRow = (byte*)newData.Scan0 + (y * newData.Stride);

                    for (int x = 0; x < width; ++x)
                    {
                        // Memory order is blue, green, red, alpha, so the weights are 0.11 for
                        // blue, 0.59 for green and 0.30 for red. A pure red pixel of 255 gives
                        // 76.5, which the cast truncates to 76.
                        byte composite = (byte)((float)oRow[x * pixelSize] * 0.11 + (float)oRow[x * pixelSize + 1] * 0.59 + (float)oRow[x * pixelSize + 2] * 0.30);
                    
                        //set the new image's pixel to the grey scale version
                        nRow[x * pixelSize] = composite;                    //blue
                        nRow[x * pixelSize + 1] = composite;                //green
                        nRow[x * pixelSize + 2] = composite;                //red                    
                        
                        //transfer the alpha value as well
                        nRow[x * pixelSize + 3] = oRow[x * pixelSize + 3];  //alpha
                    }
                }
                retImage.UnlockBits(newData);
                original.UnlockBits(originalData);
            }
            return retImage;
        }
    }
}
