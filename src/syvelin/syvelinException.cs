/*
 * Exception carrying an EError code along with its message; MjpegStream throws one with
 * EError.Warning as a quiet retry signal.
 */
using System;

namespace syvelin
{
	public class syvelinException : System.Exception
	{
		public syvelinException(EError errorNumber, string message = "")
			:base(message)
		{
			_errorNumber = errorNumber;
		}
		#region attributes
		public EError			errorNumber { get { return _errorNumber; } }
		#endregion // attributes

		#region objects
		private EError			_errorNumber;
		#endregion // objects
	}
}
