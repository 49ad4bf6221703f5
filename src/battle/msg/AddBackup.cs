/*
 * Battle record with ID 22 that pairs an attacker-side flag with one Hero. The flag is written
 * first, and unmarshal fills the Hero in place.
 */
namespace battle.msg
{
	public class AddBackup : Share.Marshal 
	{
		public const int ID = 22;

		public bool isAttacker;
		public Hero info = new Hero();

		public AddBackup()
		{
		}

		public Share.Octets marshal(Share.Octets os)
		{
			os.push(isAttacker);
			os.push(info);
			return os;
		}

		public Share.Octets unmarshal(Share.Octets os)
		{
			isAttacker = os.pop_bool();
			os.pop(info);
			return os;
		}
	}
}
