/*
 * Binds one mail entry in Awake. Everything sits under a mail child: the caption, icons and
 * summary texts are placed directly or one level down, and the opened body is under m_content.
 * m_content holds the delete button, the body text and an m_rewardInfo group, which contains the
 * claim button, a received text and an m_items list. The five reward slots in m_items are each
 * bound as a GMailReward, whose own Awake finds that slot's frame, icon, mask and amount. m_items
 * is also kept as a GameObject array taken from its UIGameObjectList.
 */
using UnityEngine;

public class GMailInfo : MonoBehaviour
{
	public GameObject btn_delete;
	public GameObject btn_get_item;
	public GMailReward grp_reward_1;
	public GMailReward grp_reward_2;
	public GMailReward grp_reward_3;
	public GMailReward grp_reward_4;
	public GMailReward grp_reward_5;
	public GameObject m_caption;
	public GameObject m_content;
	public GameObject m_icon_new;
	public GameObject m_icon_old;
	public GameObject[] m_items;
	public	GameObject m_itemsObj;
	public	GameObject m_rewardInfo;
	public GameObject txt_content;
	public GameObject txt_name;
	public GameObject txt_receive_time;
	public GameObject txt_received;
	public GameObject txt_subject;
	public GameObject txt_time;

    void Awake()
    {
        btn_delete = transform.Find("mail/m_content/btn_delete").gameObject;
        btn_get_item = transform.Find("mail/m_content/m_rewardInfo/btn_get_item").gameObject;
        // The slot paths must match the grp_reward_1 to grp_reward_5 children under m_items
        // exactly; a missing slot makes Find return null and Awake throws before the later fields
        // are set.
        grp_reward_1 = View.AddComponentIfNotExist<GMailReward>(transform.Find("mail/m_content/m_rewardInfo/m_items/grp_reward_1").gameObject);
        grp_reward_2 = View.AddComponentIfNotExist<GMailReward>(transform.Find("mail/m_content/m_rewardInfo/m_items/grp_reward_2").gameObject);
        grp_reward_3 = View.AddComponentIfNotExist<GMailReward>(transform.Find("mail/m_content/m_rewardInfo/m_items/grp_reward_3").gameObject);
        grp_reward_4 = View.AddComponentIfNotExist<GMailReward>(transform.Find("mail/m_content/m_rewardInfo/m_items/grp_reward_4").gameObject);
        grp_reward_5 = View.AddComponentIfNotExist<GMailReward>(transform.Find("mail/m_content/m_rewardInfo/m_items/grp_reward_5").gameObject);
        // m_rewardInfo and every reward slot are descendants of m_content, so deactivating
        // m_content also hides the rewards and the delete button.
        m_caption = transform.Find("mail/m_caption").gameObject;
        m_content = transform.Find("mail/m_content").gameObject;
        m_icon_new = transform.Find("mail/m_icon_new").gameObject;
        m_icon_old = transform.Find("mail/m_icon_old").gameObject;
        m_items = transform.Find("mail/m_content/m_rewardInfo/m_items").gameObject.GetComponent<UIGameObjectList>().objects;
        m_itemsObj = transform.Find("mail/m_content/m_rewardInfo/m_items").gameObject;
        m_rewardInfo = transform.Find("mail/m_content/m_rewardInfo").gameObject;
        txt_content = transform.Find("mail/m_content/content/txt_content").gameObject;
        txt_name = transform.Find("mail/name/txt_name").gameObject;
        txt_receive_time = transform.Find("mail/receive_time/txt_receive_time").gameObject;
        txt_received = transform.Find("mail/m_content/m_rewardInfo/txt_received").gameObject;
        // txt_subject is under mail/content, while txt_content is under mail/m_content/content;
        // the two content groups are different objects.
        txt_subject = transform.Find("mail/content/txt_subject").gameObject;
        txt_time = transform.Find("mail/time/txt_time").gameObject;

    }
}
