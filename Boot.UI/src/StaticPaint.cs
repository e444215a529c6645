/*
 * Shared painting and Win32 helpers for the tab control library. It holds the mouse message
 * constants used by the designer's WndProc and the exception formatter behind its error boxes. It
 * also has a FormatMessage wrapper that looks up message text in a given DLL, and DrawImage, which
 * draws an image either normally or greyed out. The native structures are declared to match the
 * layouts the comctl32 calls expect.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Boot.UI
{
	internal class StaticPaint
	{
		public enum ImageListDrawStyles
		{
			ILD_TRANSPARENT=0x00000001,
			ILS_SATURATE=0x00000004
		}
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class INITCOMMONCONTROLSEX
		{
			public int Size=8;// sizeof this structure
			public int Flags=0;// flags indicating which classes to be initialized
		}
		public struct DLLVERSIONINFO
		{
			public int cbSize;
			public int dwMajorVersion;
			public int dwMinorVersion;
			public int dwBuildNumber;
			public int dwPlatformID;
		}
		public struct IMAGELISTDRAWPARAMS 
		{
			public int cbSize;
			public IntPtr himl;
			public int i;
			public IntPtr hdcDst;
			public int x;
			public int y;
			public int cx;
			public int cy;
			public int xBitmap;
			public int yBitmap;
			public int rgbBk;
			public int rgbFg;
			public int fStyle;
			public int dwRop;
			public int fState;
			public int Frame;
			public int crEffect;

			public ImageListDrawStyles FStyle{
				set{fStyle=Convert.ToInt32(value);}
			}
			public ImageListDrawStyles FState{
				set{fState=Convert.ToInt32(value);}
			}

		}


		/// <summary>
		/// Joins each exception's message and stack trace along the InnerException chain; null
		/// gives an empty string.
		/// </summary>
		public static string ToErrorString(Exception ex)
		{
			if(ex==null)return "";
			string ret=string.Empty;
			while(ex!=null)
			{
				ret+=ex.Message;
				if(ex.StackTrace!=null)ret+=" in "+ex.StackTrace;
				ex=ex.InnerException;
				ret+=" with the inner exception ";
			}
			// Cuts off the final ' with the inner exception ' separator, 26 characters long, that
			// the loop appends after the last exception.
			if(ret!=string.Empty)ret=ret.Substring(0,ret.Length-26);
			return ret;
		}


		#region Win32 methods
		[DllImport("user32.dll", EntryPoint="SetLayeredWindowAttributes", ExactSpelling=true, CharSet=CharSet.Auto, SetLastError=true)]
		public static extern int SetLayeredWindowAttributes(HandleRef hwnd, int crKey, byte bAlpha, int dwFlags);
		internal const int WM_MOUSEMOVE = 0x200;
		internal const int WM_LBUTTONDOWN = 0x0201;
		internal const int WM_LBUTTONUP = 0x0202;
		internal const int WM_LBUTTONDBLCLK = 0x0203;
		internal const int WM_RBUTTONDOWN = 0x0204;
		internal const int WM_RBUTTONUP = 0x0205;
		internal const int WM_RBUTTONDBLCLK = 0x0206;
		internal const int WM_MBUTTONDOWN = 0x0207;
		internal const int WM_MBUTTONUP = 0x0208;
		internal const int WM_MBUTTONDBLCLK = 0x0209;

		[DllImport("user32.dll")]
		public static extern int ShowWindow(IntPtr hWnd, int nCmd);
		[DllImport("kernel32.dll")]
		public static extern int GetLastError(); 

		public const uint LOAD_LIBRARY_AS_DATAFILE = 2;
		public const uint FORMAT_MESSAGE_FROM_HMODULE = 0x00000800;
		public const uint FORMAT_MESSAGE_ALLOCATE_BUFFER = 256;
		public const uint FORMAT_MESSAGE_IGNORE_INSERTS = 512;
		public const uint FORMAT_MESSAGE_FROM_SYSTEM = 4096;
		[DllImport("kernel32.dll", CharSet=CharSet.Auto)]
		private static extern IntPtr LoadLibraryEx(
			[MarshalAs(UnmanagedType.LPTStr)] 
			string lpFileName, 
			IntPtr hFile, 
			uint dwFlags);
		[DllImport("kernel32.dll")]
		private static extern bool FreeLibrary(IntPtr hModule);
		[DllImport("kernel32.dll", CharSet=CharSet.Unicode)]
		public static extern int FormatMessage(uint dwFlags, IntPtr lpSource, 
			int dwMessageId, int dwLanguageId, out IntPtr lpBuffer, uint nSize, 
			IntPtr argumentsLong);

		public static string GetMessage(int id,string dllFile)
		{
			IntPtr hmodule = IntPtr.Zero;
			uint formatFlags = FORMAT_MESSAGE_IGNORE_INSERTS | FORMAT_MESSAGE_ALLOCATE_BUFFER | FORMAT_MESSAGE_FROM_SYSTEM;
			// The DLL is loaded only as a data file; if it loads, FROM_HMODULE is added so the
			// message is looked up in that module as well as among system messages.
			hmodule = LoadLibraryEx(dllFile, IntPtr.Zero, LOAD_LIBRARY_AS_DATAFILE);
			if ( IntPtr.Zero != hmodule )
			{
				formatFlags |= FORMAT_MESSAGE_FROM_HMODULE;
				Console.WriteLine("\n > Found hmodule for: " + dllFile);
			}
			IntPtr bufferPtr;
			// With ALLOCATE_BUFFER the system allocates the text buffer and writes its address to
			// bufferPtr; a zero length means no message was found, and an empty string is
			// returned.
			int messageLength = FormatMessage(formatFlags,hmodule,id, 0, out bufferPtr, 0, IntPtr.Zero);
			string sMsg="";
			if ( 0 != messageLength )
			{
				sMsg=Marshal.PtrToStringUni(bufferPtr);
				// Frees the buffer FormatMessage allocated, after its text has been copied into a
				// managed string.
				Marshal.FreeHGlobal(bufferPtr);
			}
			if ( IntPtr.Zero != hmodule )
				FreeLibrary(hmodule);
			return sMsg;
		}
		#endregion
		
		#region Windows control light paint
		[DllImport("comctl32.dll")]
		public static extern int DllGetVersion(ref DLLVERSIONINFO dvi);
		[DllImport("comctl32.dll", CharSet=CharSet.Auto)]
		public static extern bool ImageList_DrawIndirect(ref IMAGELISTDRAWPARAMS pimldp);
		[DllImport("comctl32.dll")]
		public static extern bool InitCommonControlsEx(INITCOMMONCONTROLSEX icc);
		
		public static void DrawImage(Graphics g,Image image,Rectangle rct,bool disabled)
		{
			// A null image draws nothing; an enabled image is drawn stretched to rct.
			if(image==null)return;
			if(!disabled)
			{
				g.DrawImage(image,rct);
				return;
			}
			DLLVERSIONINFO dvi = new DLLVERSIONINFO();
			dvi.cbSize=Marshal.SizeOf(typeof(DLLVERSIONINFO));
			DllGetVersion(ref dvi);
			// Common controls older than version 6 grey the image through a colour matrix; newer
			// ones let the image list draw it in the saturate state.
			if(dvi.dwMajorVersion<6)
			{
				ImageAttributes attr=new ImageAttributes();
				// Each output colour channel becomes 0.2222 times the sum of R, G and B plus
				// 0.3333 times alpha, and alpha is scaled by 0.75: an opaque black pixel becomes
				// grey 0.3333 at 75 percent opacity.
				attr.SetColorMatrix(new ColorMatrix(new float[][]{
							   new float[] {0.2222f, 0.2222f, 0.2222f, 0.0f, 0f},
							   new float[] {0.2222f, 0.2222f, 0.2222f, 0.0f, 0f},
							   new float[] {0.2222f, 0.2222f, 0.2222f, 0.0f, 0f},
							   new float[] {0.3333f, 0.3333f, 0.3333f, 0.75f, 0f},
							   new float[] {0f, 0f, 0f, 0f, 1f}
					   }));
				g.DrawImage(image,rct,0,0,image.Size.Width,image.Size.Height,GraphicsUnit.Pixel,attr);
				attr.Dispose();
			}
			else
			{
				// A temporary 32-bit image list holding only this image supplies the native handle
				// that ImageList_DrawIndirect needs; it is disposed after drawing.
				ImageList imlist=new ImageList();
				imlist.ImageSize=image.Size; 
				imlist.ColorDepth=ColorDepth.Depth32Bit;
				imlist.Images.Add(image);
				IntPtr hdc=g.GetHdc();
				IMAGELISTDRAWPARAMS ildp=new IMAGELISTDRAWPARAMS();
				ildp.cbSize=Marshal.SizeOf(typeof(IMAGELISTDRAWPARAMS));
				ildp.himl=imlist.Handle;
				ildp.i=0;
				ildp.hdcDst=hdc;
				ildp.x = rct.X;
				ildp.y = rct.Y;
				// A cx and cy of 0 draw the image at its own size at rct's corner, so on this path
				// rct's width and height are not used.
				ildp.cx = 0;
				ildp.cy = 0;
				ildp.xBitmap = 0;
				ildp.yBitmap = 0;
				ildp.FState=ImageListDrawStyles.ILS_SATURATE;
				ildp.FStyle=ImageListDrawStyles.ILD_TRANSPARENT;
				ildp.Frame = -100;
				ImageList_DrawIndirect(ref ildp);
				g.ReleaseHdc(hdc);
				imlist.Dispose();
			}
		}
		#endregion
	}
}
