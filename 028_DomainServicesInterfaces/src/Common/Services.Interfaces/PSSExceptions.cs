/*
 * Exception derived from SystemException, built from a message alone or from a message plus an
 * inner exception.
 */
using System;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Exceptions
{
	public class NoSiguardServerAvailableException : SystemException
	{
		public NoSiguardServerAvailableException(string message)
			: base(message)
		{ }

		public NoSiguardServerAvailableException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
