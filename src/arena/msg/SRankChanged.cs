/*
 * Carries one int rank. handle calls the static handler, which every instance shares, so assigning
 * it replaces any earlier subscriber and leaving it null makes handle do nothing.
 */
namespace arena.msg
{
    public class SRankChanged : Net.Message
    {
        public static Handler handler; 
        public delegate void Handler(SRankChanged msg);

        public int rank;

        public SRankChanged()
        {
        }

        public override void handle()
        {
            if (handler != null) handler(this);
        }

        public override int getType()
        {
            return 20971527;
        }

        public override Share.Octets marshal(Share.Octets os)
        {
            os.push(rank);
            return os;
        }

        public override Share.Octets unmarshal(Share.Octets os)
        {
            rank = os.pop_int();
            return os;
        }
    }
}
