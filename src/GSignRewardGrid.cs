/*
 * Caches the single "m_received" child as a public field when Awake runs.
 */
using UnityEngine;

public class GSignRewardGrid : MonoBehaviour
{
    public GameObject m_received;

    private void Awake()
    {
        m_received = transform.Find("m_received").gameObject;

    }
}
