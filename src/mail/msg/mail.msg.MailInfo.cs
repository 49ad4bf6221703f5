/*
 * Serialises one mail entry through Marshal, embedded in SAddmail and SMailInfo. It writes three
 * strings, three bools, two int times and a DropDetail, in field order. It has no handler or type
 * number of its own.
 */
using System.Net.Sockets;
using Share;
namespace mail.msg
{
	public class MailInfo : Marshal
	{
		public int id;
		public string from = string.Empty;
		public string subject = string.Empty;
		public string content = string.Empty;
		public bool canAccept;
		public bool rewarded;
		public bool read;
		public int time;
		public int generateTime;
		/// <summary>
		/// Created with the mail so that unmarshal can pop into it in place.
		/// </summary>
		public packages.msg.DropDetail dropDetail = new packages.msg.DropDetail();

		public MailInfo ()
		{
		}

		public Octets marshal (Octets oc)
		{
			oc.push(id);
			oc.push(from);
			oc.push(subject);
			oc.push(content);
			oc.push(canAccept);
			oc.push(rewarded);
			oc.push(read);
			oc.push(time);
			oc.push(generateTime);
			oc.push(dropDetail);
			return oc;
		}

		public Octets unmarshal (Octets oc)
		{
			// Reads in the same order marshal writes; moving a field in one method without the
			// other shifts every later value.
			id = oc.pop_int();
			from = oc.pop_string();
			subject = oc.pop_string();
			content = oc.pop_string();
			canAccept = oc.pop_bool();
			rewarded = oc.pop_bool();
			read = oc.pop_bool();
			time = oc.pop_int();
			generateTime = oc.pop_int();
			oc.pop(dropDetail);
			return oc;
		}
	}
}
