/*
 * Network message with no payload; only its type id carries meaning, so marshal and unmarshal
 * leave the buffer untouched.
 */
using Net;
using Share;

namespace online.msg
{
	public class SBackToLogin : Message
	{
		public delegate void Handler( SBackToLogin msg );

		public static Handler handler;
		
		public SBackToLogin()
			{
			}
		
		/// <summary>
		/// Skipped if no handler is set.
		/// </summary>
		public override void handle()
			{
			if ( handler != null )
				handler( this );
			}
			
		public override int getType()
			{
			return 2097167;
			}	
		
		public override Octets marshal( Octets oc )
			{
			return oc;
			}
		
		public override Octets unmarshal( Octets oc )
			{
			return oc;
			}
	}
}
