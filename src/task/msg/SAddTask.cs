/*
 * Net message wrapping one TaskInfo; marshal nests the record's own encoding, and unmarshal pops
 * into the instance already created.
 */
namespace task.msg {
	public class SAddTask : Net.Message {

		public static SAddTask.Handler handler;
		public TaskInfo task = new TaskInfo();
		public SAddTask(){
		}
		public override void handle() {
			if(handler != null)
				handler(this);
		}
		public override int getType(){
			return 13631489;
		}
		public override Share.Octets marshal(Share.Octets oc){
			oc.push(this.task);
			return oc;
		}
		public override Share.Octets unmarshal(Share.Octets oc){
			oc.pop(this.task);
			return oc;
		}

		public delegate void Handler (SAddTask msg);

	}
}
