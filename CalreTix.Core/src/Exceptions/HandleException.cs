/*
 * An exception that carries the name of the event where a failure happened, together with the
 * exception caught there, and prints both.
 */
using System;

namespace CalreTix.Core.Exceptions
{
	public class HandleException : Exception
	{
		public string TypeException { get; set; }

		public string EventName { get; set; }

		public Exception Exception { get; set; }

		public HandleException(string eventName, Exception exception)
		{
			EventName = eventName;
			Exception = exception;
		}

		/// <summary>
		/// The wrapped exception is kept in its own property, not as InnerException. A null one
		/// prints as "name: ".
		/// </summary>
		public override string ToString()
		{
			return EventName + ": " + Exception?.ToString();
		}
	}
}
