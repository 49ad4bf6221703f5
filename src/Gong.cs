/// <summary>
/// Soldier of Type.Gong, the only type Soldier.addArrow fires for; it dies by flying away and picks
/// attack2 for about one attack in ten.
/// </summary>
public class Gong : Soldier
{
	public Gong()
	{
		mType = Type.Gong;
	}

	override protected System.Collections.IEnumerator dieSequence()
	{
		yield return mEmptyComponent.StartCoroutine(dieFlyAway(mDieDir, getDieAnimationName()));
	}
	
	override protected string getNormalAttackAnimationName()
	{
        return UnityEngine.Random.Range(0, 50) % 10 == 1 ? "attack2" : "attack1";
	}
}
