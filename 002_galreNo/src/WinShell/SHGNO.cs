/*
 * Bit flags that can be combined, for example INFOLDER | FORPARSING gives 0x8001; NORMAL means
 * none set.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Permissions;
using System.Runtime.InteropServices.ComTypes;

namespace WinShell
{
	#region SHGDN
	[Flags]
	public enum SHGNO:int
	{
		NORMAL			  = 0x00,
		INFOLDER		  = 0x01,
		FOREDITING		  = 0x1000,
		FORADDRESSBAR	  = 0x4000,
		FORPARSING		  = 0x8000
	}
	#endregion
}
