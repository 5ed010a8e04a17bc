/*
 * Tracks hardware data through the native "welvano" library. StartTrack initialises the native
 * side with the id map path, frame info path and flush interval before base tracking starts.
 * CheckInfoToWrite passes the current frame and mask to native code. StopTrack stops the native
 * side after base tracking ends.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using System.Collections.Generic;

namespace DalvaVik
{
	internal class WindowsHardwareTrackManager : HardwareTrackManager
	{
		const string DllName = "welvano";

		[DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
		private static extern int HardwareInit (string idmapPath, string frameinfoPath, int flushInterval);
		[DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
		private static extern int HardwareCheckAndWrite (int frame, int mask);
		[DllImport (DllName, CallingConvention = CallingConvention.Cdecl)]
		private static extern int HardwareStop();

		public WindowsHardwareTrackManager () : base ("")
		{
		}

		protected override void InitWithConfig (Dictionary<string, string> config)
		{
			base.InitWithConfig (config);
		}

		public override void StartTrack ()
		{
			HardwareInit (HdIdmapPath, FrameinfoPath, FlushInterval); 
			base.StartTrack ();
		}

		public override void StopTrack ()
		{
			base.StopTrack();
			HardwareStop();
		}

		protected override void CheckInfoToWrite ()
		{
			HardwareCheckAndWrite(CurrentFrame, MaskInto2Write);
		}
	}
}
