/*
 * Net message with a long taskId then an int progress; unmarshal must read them in that order,
 * using pop_long for the first.
 */
namespace task.msg {
	public class SSyncTaskProgress : Net.Message {

		public static SSyncTaskProgress.Handler handler;
		public long taskId;
		public int progress;
		public SSyncTaskProgress(){
		}
		public override void handle() {
			if(handler != null)
				handler(this);
		}
		public override int getType(){
			return 13631494;
		}
		public override Share.Octets marshal(Share.Octets oc){
			oc.push(this.taskId);
			oc.push(this.progress);
			return oc;
		}
		public override Share.Octets unmarshal(Share.Octets oc){
			this.taskId = oc.pop_long();
			this.progress = oc.pop_int();
			return oc;
		}

		public delegate void Handler (SSyncTaskProgress msg);

	}
}
