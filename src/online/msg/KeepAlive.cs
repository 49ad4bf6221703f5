/*
 * Network message that carries one integer time value, pushed and popped as an int and forwarded
 * to the static handler.
 */
using Net;
using Share;

namespace online.msg
{
	public class KeepAlive : Message
	{
		public delegate void Handler( KeepAlive msg );

		public static Handler handler;
		public int time;
		
		public KeepAlive()
			{
			}
		
		/// <summary>
		/// Does nothing when no handler is assigned.
		/// </summary>
		public override void handle()
			{
			if ( handler != null )
				handler( this );
			}
			
		public override int getType()
			{
			return 2097161;
			}	
		
		public override Octets marshal( Octets oc )
			{
			oc.push( time );
			return oc;
			}
		
		public override Octets unmarshal( Octets oc )
			{
			time = oc.pop_int();
			return oc;
			}
	}
}
