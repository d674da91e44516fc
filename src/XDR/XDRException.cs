/*
 * An exception that carries only a message text and has no fields of its own.
 */
using System;

namespace XDR
{
	public class XDRException : Exception
	{
		public XDRException(string message) : base(message)
		{}
	}
}
