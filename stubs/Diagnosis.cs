// Stand-in for the host framework's diagnosis: errors go to standard error.
using System;
using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.SystemDiagnosis
{
	public static class ErrorService
	{
		public static void AddMessage(object sender, OutputChannels channel, Exception ex)
		{
			Console.Error.WriteLine(channel + ": " + sender + ": " + ex);
		}

		public static void AddMessageToLogFile(object sender, Exception ex)
		{
			AddMessage(sender, OutputChannels.Log, ex);
		}
	}

	/// <summary>
	/// An object that activates itself when its message is jumped to.
	/// </summary>
	public interface IErrorActivation
	{
		void MessageActivate(string errorID, object userObject);
	}
}
