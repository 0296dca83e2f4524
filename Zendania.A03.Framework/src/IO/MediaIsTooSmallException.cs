/*
 * Signals that the disc in the writer's drive is too small for the data, naming that drive.
 */
using System;

namespace Zendania.A03.Framework.IO
{
	public class MediaIsTooSmallException : ArgumentOutOfRangeException
	{
		public MediaIsTooSmallException(OpticalDiscWriter sender)
		: base(null, "Das Medium in Laufwerk " + sender.DriveInfo.Name + " ist nicht groß genug, um die übergebenen Daten zu fassen.")
		{
		}
	}
}
