/*
 * Small static helpers: copying a byte array prefix into a list, and turning null strings into
 * empty ones for deserialized fields.
 */
using System.Collections.Generic;

namespace DRADAVIO.Client
{
	internal sealed class DRADAVIOUtils
	{
		/**
		 *	infra utilities
		 */
		public static void ArrayToList(byte[] byteArray, int count, List<byte> aList)
		{
			aList.Clear();
			// Count must be zero or more and not exceed the array length; a null array leaves the
			// list empty.
			aList.Capacity = count;

			if (byteArray == null)
			{
				return;
			}

			for (uint i = 0; i < count; i++)
			{
				aList.Add(byteArray[i]);
			}
		}

		/**
		 *	To avoid NullReferenceException when reference value that is null
		 */
		public static string MakeStringNonNull(string canBeNull)
		{
			if (canBeNull == null)
			{
				return System.String.Empty;
			}
			else
			{
				return canBeNull;
			}
		}
	}
}
