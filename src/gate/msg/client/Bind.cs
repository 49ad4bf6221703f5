/*
 * Net message with one int, serverId; OnlineMgr.OnAddSession sends it with the current server id
 * on each new session, before CLogin or CRelogin.
 */
namespace gate.msg.client {
	public class Bind : Net.Message {

		public static Bind.Handler handler;
		public int serverId;
		public Bind(){
		}
		public override void handle() {
			if(handler != null)
				handler(this);
		}
		public override int getType(){
			return 1048576;
		}
		public override Share.Octets marshal(Share.Octets oc){
			oc.push(this.serverId);
			return oc;
		}
		public override Share.Octets unmarshal(Share.Octets oc){
			this.serverId = oc.pop_int();
			return oc;
		}

		public delegate void Handler (Bind msg);

	}
}
