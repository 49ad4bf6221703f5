using UnityEngine;
using friend.msg;

/// <summary>
/// Static hooks between FriendMgr and the friend screens: FriendMgr passes on the server's friend
/// messages, and the chat screen tells FriendMgr what was read and sent. Each is null while nothing
/// listens, so raise it only after a null check.
/// </summary>
public class FriendEvent
{
	public delegate void ConversationDelegate(Conversation conversation);
	public delegate void SendMessageDelegate(long friendRoleId, string message);
	public delegate void SFriendMessageDelegate(SFriendMessage msg);
	public delegate void SFriendRequestDelegate(SFriendRequest msg);
	public delegate void SRemoveFriendDelegate(SRemoveFriend msg);
	public delegate void SReviewFriendDelegate(SReviewFriend msg);
	public delegate void SReviewFriendFormationDelegate(SReviewFriendFormation msg);
	public delegate void SReviewFriendRequestDelegate(SReviewFriendRequest msg);
	public delegate void SSearchFriendFailDelegate(SSearchFriendFail msg);
	public delegate void SSearchFriendSuccDelegate(SSearchFriendSucc msg);
	public delegate void SRemoveFriendRequestDelegate(SRemoveFriendRequest msg);
	public delegate void SFriendDelegate(SFriend msg);

	/// <summary>
	/// A conversation with one friend, from the cache or from the server.
	/// </summary>
	public static ConversationDelegate onGetFriendConversation;
	/// <summary>
	/// The chat screen showed a friend's new message (roleId of the friend).
	/// </summary>
	public static Utils.LongDelegate onReadFriendMessage;
	/// <summary>
	/// The chat screen sent a message to a friend.
	/// </summary>
	public static SendMessageDelegate onSendMessage;

	public static SFriendMessageDelegate onSFriendMessage;
	public static SFriendRequestDelegate onSFriendRequest;
	public static SRemoveFriendDelegate onSRemoveFriend;
	public static SReviewFriendDelegate onSReviewFriend;
	public static SReviewFriendFormationDelegate onSReviewFriendFormation;
	public static SReviewFriendRequestDelegate onSReviewFriendRequest;
	public static SSearchFriendFailDelegate onSSearchFriendFail;
	public static SSearchFriendSuccDelegate onSSearchFriendSucc;
	public static SRemoveFriendRequestDelegate onSRemoveFriendRequest;
	public static SFriendDelegate onSFriend;
}
