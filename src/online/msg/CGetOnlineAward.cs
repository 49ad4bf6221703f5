/*
 * Network message that carries one integer award id: marshal pushes it, unmarshal pops it back,
 * and handle forwards the message to the static handler.
 */
using Net;
using Share;

namespace online.msg
{
	public class CGetOnlineAward : Message
	{
		public delegate void Handler( CGetOnlineAward msg );

		/// <summary>
		/// One handler is shared by every instance of this class.
		/// </summary>
		public static Handler handler;
		public int awardId;
		
		public CGetOnlineAward()
			{
			}
		
		public override void handle()
			{
			if ( handler != null )
				handler( this );
			}
			
		public override int getType()
			{
			return 2097163;
			}	
		
		public override Octets marshal( Octets oc )
			{
			oc.push( awardId );
			return oc;
			}
		
		public override Octets unmarshal( Octets oc )
			{
			awardId = oc.pop_int();
			return oc;
			}
	}
}
