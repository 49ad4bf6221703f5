/*
 * Binds a mission row's children when Awake runs: the buttons, the description, name and type
 * texts, a received marker, and four reward slots under m_rewards. Each slot is wrapped in a
 * GRewardGrid, and that component resolves the slot's own children. Callers should read these
 * public fields only after Awake has run.
 */
using UnityEngine;

public class GMissionCell : MonoBehaviour
{
    public GameObject btn_get = null;

    public GameObject btn_go = null;

    public GRewardGrid grp_reward1 = null;

    public GRewardGrid grp_reward2 = null;

    public GRewardGrid grp_reward3 = null;

    public GRewardGrid grp_reward4 = null;

    public GameObject m_received = null;

    /// <summary>
    /// Element array taken from the UIGameObjectList on m_rewards. m_rewardsObj below holds the
    /// container object itself.
    /// </summary>
    public GameObject[] m_rewards = null;

    public GameObject m_rewardsObj = null;

    public GameObject txt_desc = null;

    public GameObject txt_name = null;

    public GameObject txt_type = null;


    /// <summary>
    /// Awake assigns every field, so any value set in the Inspector for these public fields is
    /// overwritten here.
    /// </summary>
    private void Awake()
    {
        btn_get = this.transform.Find("btn_get").gameObject;
        btn_go = this.transform.Find("btn_go").gameObject;
        grp_reward1 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("m_rewards/grp_reward1").gameObject);
        grp_reward2 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("m_rewards/grp_reward2").gameObject);
        grp_reward3 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("m_rewards/grp_reward3").gameObject);
        grp_reward4 = View.AddComponentIfNotExist<GRewardGrid>(this.transform.Find("m_rewards/grp_reward4").gameObject);
        m_received = this.transform.Find("m_received").gameObject;
        m_rewards = this.transform.Find("m_rewards").gameObject.GetComponent<UIGameObjectList>().objects;
        m_rewardsObj = this.transform.Find("m_rewards").gameObject;
        txt_desc = this.transform.Find("base/txt_desc").gameObject;
        txt_name = this.transform.Find("base/txt_name").gameObject;
        txt_type = this.transform.Find("base/txt_type").gameObject;
    }
}
