/*
 * Forwards debug text to two callbacks the game supplies. DebugLog and its tagged variant go to
 * the line callback, while packet dumps go to the other one as two-digit hex bytes, each followed
 * by a space, with a newline at the end. While a callback is null, that kind of output is dropped.
 */
using System.Text;

namespace Common
{
	public delegate void DebugOutput(string message);

	/// <summary>
	/// The client's debug log: nothing is written until the game sets its output callbacks.
	/// </summary>
	internal class Log
	{
		private DebugOutput output_;
		private DebugOutput outputLine_;

		public void SetCallback(DebugOutput debugOutput, DebugOutput debugOutputLine)
		{
			output_ = debugOutput;
			outputLine_ = debugOutputLine;
		}

		public void DebugLog(string message)
		{
			if (outputLine_ != null)
				outputLine_(message);
		}

		public void DebugLog_XpnTcp(string message)
		{
			DebugLog("[XPN.TCP] " + message);
		}

		public void DebugLog_XpnTcp_Pakcket(byte[] packet, uint offset, uint length)
		{
			if (output_ != null)
				output_(ToHex(packet, (int)offset, (int)length));
		}

		public void DebugLog_XpnTcp_Packet(XPN.XPNStream stream, byte[] packet, int received, int length)
		{
			// Dumps from index 0 for length bytes, whatever stream and received hold.
			if (output_ != null)
				output_(ToHex(packet, 0, length));
		}

		private static string ToHex(byte[] packet, int offset, int length)
		{
			StringBuilder hex = new StringBuilder();
			// Stops at the array end as well, so a 3-byte packet with offset 1 and length 5 gives
			// two bytes and then the newline.
			for (int i = offset; i < offset + length && i < packet.Length; i++)
				hex.Append(packet[i].ToString("X2")).Append(' ');
			return hex.Append('\n').ToString();
		}
	}
}
