/*
 * Network message that carries a user id and a session key as two strings and passes them to the
 * static handler once decoded.
 */
using Net;
using Share;

namespace online.msg
{
	public class CLogin : Message
	{
		public delegate void Handler( CLogin msg );

		public static Handler handler;
		public string userId = string.Empty;
		public string sessionKey = string.Empty;
		
		public CLogin()
			{
			}
		
		public override void handle()
			{
			if ( handler != null )
				handler( this );
			}
			
		public override int getType()
			{
			return 2097152;
			}	
		
		public override Octets marshal( Octets oc )
			{
			oc.push( userId );
			oc.push( sessionKey );
			return oc;
			}
		
		/// <summary>
		/// The fields must be popped in the same order marshal pushed them, user id first.
		/// </summary>
		public override Octets unmarshal( Octets oc )
			{
			userId = oc.pop_string();
			sessionKey = oc.pop_string();
			return oc;
			}
	}
}
