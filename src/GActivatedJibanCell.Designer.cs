using UnityEngine;

public class GActivatedJibanCell : MonoBehaviour {
	public GHeroActivatedJiban m_hero_jiban;
	private void Awake() {
		m_hero_jiban = View.AddComponentIfNotExist<GHeroActivatedJiban>(transform.Find("m_hero_jiban").gameObject);
	}
}
