/*
 * Net message with a list of TaskInfo records, written as a count and then each record. unmarshal
 * appends a new record per entry to the list, in order, so a count of 0 leaves the list as it is.
 */
namespace task.msg {
	public class SAllTasks : Net.Message {

		public static SAllTasks.Handler handler;
		public System.Collections.Generic.List<TaskInfo> tasks = new System.Collections.Generic.List<TaskInfo>();
		public SAllTasks(){
		}
		public override void handle() {
			if(handler != null)
				handler(this);
		}
		public override int getType(){
			return 13631488;
		}
		public override Share.Octets marshal(Share.Octets oc){
			oc.push (this.tasks.Count);
			foreach (TaskInfo _v in this.tasks) {oc.push(_v);}
			return oc;
		}
		public override Share.Octets unmarshal(Share.Octets oc){
			for (int i = 0, j = oc.pop_int(); i < j; ++i) {TaskInfo _v = new TaskInfo(); oc.pop(_v); this.tasks.Add(_v);}
			return oc;
		}

		public delegate void Handler (SAllTasks msg);

	}
}
