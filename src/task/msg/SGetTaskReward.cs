/*
 * Net message wrapping one packages.msg.DropDetail; marshal nests its encoding, and unmarshal pops
 * into the instance already created; handle calls the static handler.
 */
namespace task.msg {
	public class SGetTaskReward : Net.Message {

		public static SGetTaskReward.Handler handler;
		public packages.msg.DropDetail dropDetail = new packages.msg.DropDetail();
		public SGetTaskReward(){
		}
		public override void handle() {
			if(handler != null)
				handler(this);
		}
		public override int getType(){
			return 13631492;
		}
		public override Share.Octets marshal(Share.Octets oc){
			oc.push(this.dropDetail);
			return oc;
		}
		public override Share.Octets unmarshal(Share.Octets oc){
			oc.pop(this.dropDetail);
			return oc;
		}

		public delegate void Handler (SGetTaskReward msg);

	}
}
