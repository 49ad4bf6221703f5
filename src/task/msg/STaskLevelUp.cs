/*
 * Net message with a long oldId then ints progress and progressMax, read back in that order.
 * Changing one field's type or place means changing both methods.
 */
namespace task.msg {
	public class STaskLevelUp : Net.Message {

		public static STaskLevelUp.Handler handler;
		public long oldId;
		public int progress;
		public int progressMax;
		public STaskLevelUp(){
		}
		public override void handle() {
			if(handler != null)
				handler(this);
		}
		public override int getType(){
			return 13631493;
		}
		public override Share.Octets marshal(Share.Octets oc){
			oc.push(this.oldId);
			oc.push(this.progress);
			oc.push(this.progressMax);
			return oc;
		}
		public override Share.Octets unmarshal(Share.Octets oc){
			this.oldId = oc.pop_long();
			this.progress = oc.pop_int();
			this.progressMax = oc.pop_int();
			return oc;
		}

		public delegate void Handler (STaskLevelUp msg);

	}
}
