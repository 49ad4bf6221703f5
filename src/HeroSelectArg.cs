/*
 * Bundles options for a hero selection, including heroes to filter, mark dead or exploiting, a
 * sort, and a callback when selection finishes.
 */
using System.Collections.Generic;
using hero.msg;
using battlelogic;


public class HeroSelectArg
{
	public enum Mode
	{
		Normal,
		Mine,
		Rob
	}

	public HeroSelectArg.Mode mode;

	public List<long> heroList = null;

	public HashSet<long> filterHeros = null;

	public HashSet<long> selectedHeros;

	public HashSet<long> deadHeros = null;

	public HashSet<long> exploitingHeros = null;

	public int selectMax = 1;

	public BetterList<HeroInfo>.CompareFunc cmp = null;

	public bool includeLocked;

	public Utils.VoidDelegate onSelectFinished = null;
}
