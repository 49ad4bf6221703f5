/*
 * Net message with one long, taskId, written with push and read with pop_long; handle calls the
 * static handler when one is set.
 */
namespace task.msg {
	public class CGetTaskReward : Net.Message {

		public static CGetTaskReward.Handler handler;
		public long taskId;
		public CGetTaskReward(){
		}
		public override void handle() {
			if(handler != null)
				handler(this);
		}
		public override int getType(){
			return 13631491;
		}
		public override Share.Octets marshal(Share.Octets oc){
			oc.push(this.taskId);
			return oc;
		}
		public override Share.Octets unmarshal(Share.Octets oc){
			this.taskId = oc.pop_long();
			return oc;
		}

		public delegate void Handler (CGetTaskReward msg);

	}
}
