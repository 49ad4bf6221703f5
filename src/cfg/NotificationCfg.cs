/*
 * Decodes NotificationCfg records, each an id, a content string and three ints (hour, minute,
 * interval), into an id-keyed dictionary and a file-ordered list.
 */
using Share;
using System.Collections.Generic;

// autojen generated
// source filename: Excels/通知表.xlsx


namespace cfg
{
    public class NotificationCfg
    {
        public const string Path = "cfg.NotificationCfg.oc";
        
        private static List<NotificationCfg> allList;
        
        public int id;
        public string content;
        public int hour;
        public int minute;
        public int interval;
        
        public NotificationCfg(Octets oc)
        {
            this.id = oc.pop_int();
            this.content = oc.pop_string();
            // hour and minute are stored exactly as read; no range is checked, so values outside a
            // clock range pass through unchanged.
            this.hour = oc.pop_int();
            this.minute = oc.pop_int();
            this.interval = oc.pop_int();
        }
        
        private static Dictionary<int, NotificationCfg> all = null;
        
        public static void Load(byte[] bytes)
        {
        
            Octets os = new Octets(bytes, bytes.Length);
            all = new Dictionary<int, NotificationCfg>();
            allList = new List<NotificationCfg>();
            // The loop has no record count and relies on the reader emptying exactly at a record
            // boundary.
            while (!os.is_empty())
            {
                var t = new NotificationCfg(os);
                all.Add(t.id, t);
                allList.Add(t);
            }
        }
        
        public static NotificationCfg Get(int key)
        {
            NotificationCfg ret = null;
            if (all.TryGetValue(key, out ret))
            {
                return ret;
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Returns the same dictionary Load built, not a copy, so changes made through it affect
        /// every later Get.
        /// </summary>
        public static Dictionary<int, NotificationCfg> GetAll()
        {
            return all;
        }
        public static List<NotificationCfg> GetAllList()
        {
            return allList;
        }
    }
}
