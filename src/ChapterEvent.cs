using UnityEngine;

/// <summary>
/// Static hooks that ChapterMgr raises when chapters and stages change. Each is null while nothing
/// listens, so raise it only after a null check.
/// </summary>
public class ChapterEvent
{
	public static Utils.IntDelegate OnChapterOpen;				// chapterId
	public static Utils.IntDelegate OnChapterClose;				// chapterId
	public static Utils.IntDelegate OnChapterFightCountChanged;	// chapterId
	public static Utils.IntDelegate OnStageFightCountChanged;	// stageId
	public static Utils.IntDelegate OnClearStageKill;			// stageId
	public static Utils.IntDelegate OnResetStage;				// stageId
	/// <summary>
	/// A chapter's rating reward was taken: chapterId, reward level.
	/// </summary>
	public static Utils.Int2Delegate OnGetChapterRateReward;
	/// <summary>
	/// The sweep result, a chapter.msg.SSweep.
	/// </summary>
	public static Utils.ObjectDelegate OnSSweep;
}
