/*
 * Message carrying food, maxFood and nextUpdateFoodTime ints. EmperorInfo holds the same three
 * fields but writes nextUpdateFoodTime before maxFood, while this message writes maxFood second,
 * so each type must keep its own order. handle calls the static handler if it is set; getType
 * returns 4194306.
 */
using Share;

namespace emperor.msg
{
	public class SEmperorUpdateFood : Net.Message
	{
		public static SEmperorUpdateFood.Handler handler;

		public int food;

		public int maxFood;

		public int nextUpdateFoodTime;

		public SEmperorUpdateFood()
		{
		}

		public override void handle()
		{
			if (SEmperorUpdateFood.handler != null)
			{
				SEmperorUpdateFood.Handler callback = SEmperorUpdateFood.handler;
				callback(this);
			}
		}

		public override int getType()
		{
			return 4194306;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.food);
			oc.push(this.maxFood);
			oc.push(this.nextUpdateFoodTime);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.food = oc.pop_int();
			this.maxFood = oc.pop_int();
			this.nextUpdateFoodTime = oc.pop_int();
			return oc;
		}

		public delegate void Handler(SEmperorUpdateFood msg);
	}
}
