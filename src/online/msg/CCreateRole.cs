/*
 * Network message that holds one role name, written and read as a single string and then passed to
 * the shared static handler.
 */
using Net;
using Share;

namespace online.msg
{
	public class CCreateRole : Message
	{
		public delegate void Handler( CCreateRole msg );

		public static Handler handler;
		public string roleName = string.Empty;
		
		public CCreateRole()
			{
			}
		
		/// <summary>
		/// With no handler assigned, the message is dropped silently.
		/// </summary>
		public override void handle()
			{
			if ( handler != null )
				handler( this );
			}
			
		public override int getType()
			{
			return 2097155;
			}	
		
		public override Octets marshal( Octets oc )
			{
			oc.push( roleName );
			return oc;
			}
		
		public override Octets unmarshal( Octets oc )
			{
			roleName = oc.pop_string();
			return oc;
			}
	}
}
