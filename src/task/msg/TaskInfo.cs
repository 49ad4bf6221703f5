namespace task.msg {
	/// <summary>
	/// One task of the player. taskTypeId is the TaskCfg id of the task's current level, so it moves
	/// along its flag's chain on level-up while taskId stays the same.
	/// </summary>
	public class TaskInfo : Share.Marshal {

		public long taskId;
		public int taskTypeId;
		public int progress;
		public int progressMax;
		public bool rewarded;
		public TaskInfo(){
		}
		/// <summary>
		/// taskId is a long, then taskTypeId, progress and progressMax as ints, then rewarded as a
		/// bool, in exactly this order.
		/// </summary>
		public Share.Octets marshal(Share.Octets oc){
			oc.push(this.taskId);
			oc.push(this.taskTypeId);
			oc.push(this.progress);
			oc.push(this.progressMax);
			oc.push(this.rewarded);
			return oc;
		}
		public Share.Octets unmarshal(Share.Octets oc){
			this.taskId = oc.pop_long();
			this.taskTypeId = oc.pop_int();
			this.progress = oc.pop_int();
			this.progressMax = oc.pop_int();
			this.rewarded = oc.pop_bool();
			return oc;
		}

	}
}
