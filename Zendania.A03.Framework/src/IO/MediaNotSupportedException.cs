/*
 * Signals that the medium in the writer's drive is invalid, naming that drive.
 */
using System;

namespace Zendania.A03.Framework.IO
{
	public class MediaNotSupportedException : InvalidOperationException
	{
		public MediaNotSupportedException(OpticalDiscWriter sender)
		: base("Das Medium in Laufwerk " + sender.DriveInfo.Name + " ist nicht valide")
		{
		}
	}
}
