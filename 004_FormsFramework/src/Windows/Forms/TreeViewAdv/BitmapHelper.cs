/*
 * Overwrites the alpha byte of every pixel in a 32-bit ARGB bitmap with one value, walking the
 * locked pixel buffer row by row.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace FormsFramework.Windows.Forms.TreeViewAdv
{
	public static class BitmapHelper
	{
		public static void SetAlphaChanelValue(Bitmap image, byte value)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			if (image.PixelFormat != PixelFormat.Format32bppArgb)
				throw new ArgumentException("Wrong PixelFormat");

			var im = image;
			// The bitmap must be unlocked again after the loop before it is used.
			var data = im.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			var p = new Pixel();
			var ptr = data.Scan0;
			for (var y = 0; y < data.Height; y++)
			{
				for (var x = 0; x < data.Width; x++)
				{
					p = (Pixel)Marshal.PtrToStructure(ptr, typeof(Pixel));
					p.A = value;
					Marshal.StructureToPtr(p, ptr, false);
					ptr = new IntPtr(ptr.ToInt64() + 4);
				}

				// Skips any padding at the end of each row, since a row occupies Stride bytes, not
				// Width × 4.
				ptr = new IntPtr(ptr.ToInt64() + (data.Stride - data.Width * 4));
			}

			image.UnlockBits(data);
		}

		/// <summary>
		/// Field order B, G, R, A matches the byte order of a 32bppArgb pixel in memory.
		/// </summary>
		private struct Pixel
		{
			public byte B;
			public byte G;
			public byte R;
			public byte A;
		}
	}
}
