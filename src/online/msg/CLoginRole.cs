/*
 * Network message that carries one role id as a 64-bit long, serialized with push and pop_long and
 * dispatched to the static handler.
 */
using Net;
using Share;

namespace online.msg
{
	public class CLoginRole : Message
	{
		public delegate void Handler( CLoginRole msg );

		public static Handler handler;
		public long roleId;
		
		public CLoginRole()
			{
			}
		
		public override void handle()
			{
			if ( handler != null )
				handler( this );
			}
			
		/// <summary>
		/// Fixed type id for this message kind.
		/// </summary>
		public override int getType()
			{
			return 2097157;
			}	
		
		public override Octets marshal( Octets oc )
			{
			oc.push( roleId );
			return oc;
			}
		
		public override Octets unmarshal( Octets oc )
			{
			roleId = oc.pop_long();
			return oc;
			}
	}
}
