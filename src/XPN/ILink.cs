/*
 * A transport link that holds one context object set by its user.
 */
namespace XPN
{
	interface ILink
	{
		void SetData( object linkContext );
		object GetData();
	}
}
