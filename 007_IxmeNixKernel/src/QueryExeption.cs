/*
 * Exception type that always wraps an inner exception with a message.
 */
using System;

namespace IxmeNix.Kernel
{
	public class QueryExeption : Exception
	{
		/// <summary>
		/// Both arguments go straight to the base Exception constructor.
		/// </summary>
		public QueryExeption(string message, Exception innerException) : base(message, innerException)
		{

		}
	}
}
