/// <summary>
/// Soldier of Type.Qiang that always dies by flying away and picks attack1 or attack2 with equal
/// odds.
/// </summary>
public class Qiang : Soldier
{
	public Qiang()
	{
		mType = Type.Qiang;
	}

	override protected System.Collections.IEnumerator dieSequence()
	{
		yield return mEmptyComponent.StartCoroutine(dieFlyAway(mDieDir, getDieAnimationName()));
	}
	
	override protected string getNormalAttackAnimationName()
	{
        return UnityEngine.Random.Range(0, 4) % 2 == 1 ? "attack2" : "attack1";
	}
}
