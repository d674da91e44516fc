/*
 * Parses an XPN address once into key/value pairs for later lookups by key.
 */
using System.Collections.Generic;

namespace XPN
{
	/// <summary>
	/// An address such as "XPN:/p=XTCP;ip=127.0.0.1;port=22000": a scheme, then key=value pairs
	/// separated by ';'.
	/// </summary>
	class XPNAddress
	{
		Dictionary<string, string> values_ = new Dictionary<string, string>();

		public XPNAddress( string fullAddressUrl )
		{
			int start = fullAddressUrl.IndexOf( ":/" );
			// Without ":/", the whole string is parsed as pairs.
			foreach ( string pair in fullAddressUrl.Substring( start < 0 ? 0 : start + 2 ).Split( ';' ) )
			{
				int eq = pair.IndexOf( '=' );
				// A pair with no '=' or an empty key is skipped; for a repeated key the last value
				// wins.
				if ( eq > 0 )
				{
					values_[pair.Substring( 0, eq )] = pair.Substring( eq + 1 );
				}
			}
		}

		public string GetValue( string key )
		{
			string value;
			return values_.TryGetValue( key, out value ) ? value : null;
		}

		public static string GetTransportTypeString( TransportType type )
		{
			// Returns the enum name, for example "XTCP".
			return type.ToString();
		}
	}
}
