/*
 * Network message with the same user id and session key payload as CLogin under a different type
 * id, dispatched through its own static handler.
 */
using Net;
using Share;

namespace online.msg
{
	public class CRelogin : Message
	{
		public delegate void Handler( CRelogin msg );

		public static Handler handler;
		public string userId = string.Empty;
		public string sessionKey = string.Empty;
		
		public CRelogin()
			{
			}
		
		public override void handle()
			{
			if ( handler != null )
				handler( this );
			}
			
		public override int getType()
			{
			return 2097154;
			}	
		
		public override Octets marshal( Octets oc )
			{
			oc.push( userId );
			oc.push( sessionKey );
			return oc;
			}
		
		/// <summary>
		/// Popping in push order keeps the two strings from swapping.
		/// </summary>
		public override Octets unmarshal( Octets oc )
			{
			userId = oc.pop_string();
			sessionKey = oc.pop_string();
			return oc;
			}
	}
}
