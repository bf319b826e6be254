/*
 * Handles server replies for chat notices, mail, PvP ranking and battles, the prestige and
 * mystical shops, and star card exchange. Each public handler converts the fixed-size header at
 * the start of the receive buffer with CLIENT_PROTOCOL_DEFINE.BytesToStruct. Handlers that carry a
 * variable tail then read it starting at Marshal.SizeOf of that header. Results go into shared
 * singletons (PVPData, RoleMystericalShop, LevelData, the main role's mail) or into windows looked
 * up by name from the UI manager, and several handlers dereference those windows without a null
 * check. The two notice builders split a comma-separated payload, turn chosen fields into link
 * markup, and fill a localized format string with the resulting array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

public partial class ClientProtocolMgr
{
	/// <summary>
	/// Takes the comma-separated notice payload in content and replaces it with the formatted text.
	/// Returns true only for RESERVED2 and PVP_RANK_CHANGE when the first field equals the main
	/// role's PlayerName. Example for GET_EGG with content "Ann,77,1,305": slot 0 becomes a
	/// PlayerLink with pram 'Ann$77', slot 1 becomes UILocal text 40087 because the type is 1, and
	/// slot 2 becomes a CardView link for card 305. Slot 3 stays "305" and is still handed to
	/// string.Format.
	/// </summary>
	private bool _GetNoticeContent(TAckChat ack, ref string content)
	{
		bool result = false;
		// The format string is keyed by the subtype number, and its placeholders are filled
		// positionally from noticeParams at the end of the method.
		string noticeFormat = GameApp.GetLocalization().GetText("Publicradiolocal", (int)ack.subtype);
		// Each case reads fixed indices, so a payload with too few fields throws
		// IndexOutOfRangeException; a field that itself contains a comma shifts every later index.
		string[] noticeParams = content.Split(new char[]
		{
			','
		});
		switch ((ChatSubtype)ack.subtype)
		{
		case ChatSubtype.CHAT_SUBTYPE_GET_EGG:
		{
			// The link needs fields 0 and 1 before slot 1 is overwritten further down, so this
			// rewrite has to come first.
			noticeParams[0] = string.Concat(new string[]
			{
				"<a href='PlayerLink' pram='",
				noticeParams[0],
				"$",
				noticeParams[1],
				"'/>",
				noticeParams[0],
				"</a>"
			});
			// Convert.ChangeType throws FormatException if the field is not numeric.
			int iType = (int)Convert.ChangeType(noticeParams[2], typeof(int));
			int cardId = (int)Convert.ChangeType(noticeParams[3], typeof(int));
			// Type 0 and type 1 get their own texts; any other value, including negatives, falls
			// to the third text.
			if (iType == 0)
			{
				noticeParams[1] = GameApp.GetLocalization().GetText("UILocal", 40086);
			}
			else if (iType == 1)
			{
				noticeParams[1] = GameApp.GetLocalization().GetText("UILocal", 40087);
			}
			else
			{
				noticeParams[1] = GameApp.GetLocalization().GetText("UILocal", 40088);
			}
			// The returned pet data is dereferenced directly, so the card id must exist in the pet
			// table.
			DBPetData petData = DBManager.GetDBPet().GetPetData(cardId);
			// The link text is the card's rank, then the separator text 40126, then the localized
			// card name.
			noticeParams[2] = string.Concat(new object[]
			{
				"<a href='CardView' pram='",
				cardId.ToString(),
				"'/>",
				petData.Rank,
				GameApp.GetLocalization().GetText("UILocal", 40126),
				GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID),
				"</a>"
			});
			break;
		}
		// Same layout as GET_EGG, except that field 2 is a monster id whose card name replaces
		// slot 1.
		case ChatSubtype.CHAT_SUBTYPE_LOOT_MONSTER:
		{
			noticeParams[0] = string.Concat(new string[]
			{
				"<a href='PlayerLink' pram='",
				noticeParams[0],
				"$",
				noticeParams[1],
				"'/>",
				noticeParams[0],
				"</a>"
			});
			int monsterId = (int)Convert.ChangeType(noticeParams[2], typeof(int));
			int cardId = (int)Convert.ChangeType(noticeParams[3], typeof(int));
			// The monster is looked up in the same pet table as cards, and its NameID is resolved
			// through CardNameLocal.
			noticeParams[1] = GameApp.GetLocalization().GetText("CardNameLocal", DBManager.GetDBPet().GetPetData(monsterId).NameID);
			DBPetData petData = DBManager.GetDBPet().GetPetData(cardId);
			noticeParams[2] = string.Concat(new object[]
			{
				"<a href='CardView' pram='",
				cardId.ToString(),
				"'/>",
				petData.Rank,
				GameApp.GetLocalization().GetText("UILocal", 40126),
				GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID),
				"</a>"
			});
			break;
		}
		// Same field layout as GET_EGG, but the type selects texts 40089, 40090 or 40091.
		case ChatSubtype.CHAT_SUBTYPE_RESERVED1:
		{
			noticeParams[0] = string.Concat(new string[]
			{
				"<a href='PlayerLink' pram='",
				noticeParams[0],
				"$",
				noticeParams[1],
				"'/>",
				noticeParams[0],
				"</a>"
			});
			int iType = (int)Convert.ChangeType(noticeParams[2], typeof(int));
			int cardId = (int)Convert.ChangeType(noticeParams[3], typeof(int));
			if (iType == 0)
			{
				noticeParams[1] = GameApp.GetLocalization().GetText("UILocal", 40089);
			}
			else if (iType == 1)
			{
				noticeParams[1] = GameApp.GetLocalization().GetText("UILocal", 40090);
			}
			else
			{
				noticeParams[1] = GameApp.GetLocalization().GetText("UILocal", 40091);
			}
			DBPetData petData = DBManager.GetDBPet().GetPetData(cardId);
			noticeParams[2] = string.Concat(new object[]
			{
				"<a href='CardView' pram='",
				cardId.ToString(),
				"'/>",
				petData.Rank,
				GameApp.GetLocalization().GetText("UILocal", 40126),
				GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID),
				"</a>"
			});
			break;
		}
		case ChatSubtype.CHAT_SUBTYPE_RESERVED2:
		{
			// The self check must run before slot 0 is rewritten, because afterwards it holds
			// markup instead of the plain name.
			if (noticeParams[0] == GameApp.GetMainRole().PlayerName)
			{
				result = true;
			}
			noticeParams[0] = string.Concat(new string[]
			{
				"<a href='PlayerLink' pram='",
				noticeParams[0],
				"$",
				noticeParams[1],
				"'/>",
				noticeParams[0],
				"</a>"
			});
			int num = (int)Convert.ChangeType(noticeParams[2], typeof(int));
			// The numeric field offsets a text id; for example 3 selects UILocal text 2003.
			noticeParams[1] = GameApp.GetLocalization().GetText("UILocal", 2000 + num);
			break;
		}
		case ChatSubtype.CHAT_SUBTYPE_RESERVED3:
		case ChatSubtype.CHAT_SUBTYPE_RESERVED4:
		{
			noticeParams[0] = string.Concat(new string[]
			{
				"<a href='PlayerLink' pram='",
				noticeParams[0],
				"$",
				noticeParams[1],
				"'/>",
				noticeParams[0],
				"</a>"
			});
			// In this layout the card id sits in field 2 and its link goes into slot 1, so field 3
			// and later are passed through unchanged.
			int cardId = (int)Convert.ChangeType(noticeParams[2], typeof(int));
			DBPetData petData = DBManager.GetDBPet().GetPetData(cardId);
			noticeParams[1] = string.Concat(new object[]
			{
				"<a href='CardView' pram='",
				cardId.ToString(),
				"'/>",
				petData.Rank,
				GameApp.GetLocalization().GetText("UILocal", 40126),
				GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID),
				"</a>"
			});
			break;
		}
		case ChatSubtype.CHAT_SUBTYPE_PVP_RANK_CHANGE:
		{
			// Compared before the rewrite below, for the same reason as in RESERVED2.
			if (noticeParams[0] == GameApp.GetMainRole().PlayerName)
			{
				result = true;
			}
			noticeParams[0] = string.Concat(new string[]
			{
				"<a href='PlayerLink' pram='",
				noticeParams[0],
				"$",
				noticeParams[1],
				"'/>",
				noticeParams[0],
				"</a>"
			});
			// Builds a second player link from fields 2 and 3. With "A,1,B,2,5", {0} links A with
			// pram 'A$1', {1} links B with pram 'B$2', and {2} becomes "5", copied from field 4 on
			// the next line.
			noticeParams[1] = string.Concat(new string[]
			{
				"<a href='PlayerLink' pram='",
				noticeParams[2],
				"$",
				noticeParams[3],
				"'/>",
				noticeParams[2],
				"</a>"
			});
			noticeParams[2] = noticeParams[4];
			break;
		}
		// Only the player link and one plain value are used: field 2 moves into slot 1.
		case ChatSubtype.CHAT_SUBTYPE_RESERVED5:
		case ChatSubtype.CHAT_SUBTYPE_PVP_RANK_REWARD:
		{
			noticeParams[0] = string.Concat(new string[]
			{
				"<a href='PlayerLink' pram='",
				noticeParams[0],
				"$",
				noticeParams[1],
				"'/>",
				noticeParams[0],
				"</a>"
			});
			noticeParams[1] = noticeParams[2];
			break;
		}
		// Here the first field is left as plain text, and the player link is built from fields 1
		// and 2 into slot 1.
		case ChatSubtype.CHAT_SUBTYPE_PVP_RANK_TOP1_ONLINE:
		{
			noticeParams[1] = string.Concat(new string[]
			{
				"<a href='PlayerLink' pram='",
				noticeParams[1],
				"$",
				noticeParams[2],
				"'/>",
				noticeParams[1],
				"</a>"
			});
			break;
		}
		}
		// string.Format throws FormatException if the format string references an index beyond the
		// array; extra array entries are ignored. Subtypes without a case reach this line with the
		// raw split fields.
		content = string.Format(noticeFormat, noticeParams);
		return result;
	}

	/// <summary>
	/// A second payload layout in which the player link uses only field 0 as its pram, so every
	/// later field index is one lower than in _GetNoticeContent. It has no self-name check, no
	/// return value, and fewer subtypes. Example for RESERVED2 with "Bob,4": slot 0 becomes a link
	/// with pram 'Bob', and slot 1 becomes UILocal text 2004.
	/// </summary>
	private void _GetNoticeContent2(TAckChat ack, ref string content)
	{
		string noticeFormat = GameApp.GetLocalization().GetText("Publicradiolocal", (int)ack.subtype);
		string[] noticeParams = content.Split(new char[]
		{
			','
		});
		// Applied before the switch, so every subtype, including the ones without a case, gets the
		// player link in slot 0.
		noticeParams[0] = "<a href='PlayerLink' pram='" + noticeParams[0] + "'/>" + noticeParams[0] + "</a>";
		switch ((ChatSubtype)ack.subtype)
		{
		case ChatSubtype.CHAT_SUBTYPE_GET_EGG:
		{
			// The type and card id sit one field earlier than in the other layout.
			int iType = (int)Convert.ChangeType(noticeParams[1], typeof(int));
			int cardId = (int)Convert.ChangeType(noticeParams[2], typeof(int));
			if (iType == 0)
			{
				noticeParams[1] = GameApp.GetLocalization().GetText("UILocal", 40086);
			}
			else if (iType == 1)
			{
				noticeParams[1] = GameApp.GetLocalization().GetText("UILocal", 40087);
			}
			else
			{
				noticeParams[1] = GameApp.GetLocalization().GetText("UILocal", 40088);
			}
			DBPetData petData = DBManager.GetDBPet().GetPetData(cardId);
			noticeParams[2] = string.Concat(new object[]
			{
				"<a href='CardView' pram='",
				cardId.ToString(),
				"'/>",
				petData.Rank,
				GameApp.GetLocalization().GetText("UILocal", 40126),
				GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID),
				"</a>"
			});
			break;
		}
		case ChatSubtype.CHAT_SUBTYPE_LOOT_MONSTER:
		{
			// Field 1 is read as the monster id before slot 1 is overwritten with its name; the
			// order of these lines matters.
			int monsterId = (int)Convert.ChangeType(noticeParams[1], typeof(int));
			int cardId = (int)Convert.ChangeType(noticeParams[2], typeof(int));
			noticeParams[1] = GameApp.GetLocalization().GetText("CardNameLocal", DBManager.GetDBPet().GetPetData(monsterId).NameID);
			DBPetData petData = DBManager.GetDBPet().GetPetData(cardId);
			noticeParams[2] = string.Concat(new object[]
			{
				"<a href='CardView' pram='",
				cardId.ToString(),
				"'/>",
				petData.Rank,
				GameApp.GetLocalization().GetText("UILocal", 40126),
				GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID),
				"</a>"
			});
			break;
		}
		case ChatSubtype.CHAT_SUBTYPE_RESERVED1:
		{
			// Same layout as GET_EGG in this method, but it selects texts 40089 to 40091.
			int iType = (int)Convert.ChangeType(noticeParams[1], typeof(int));
			int cardId = (int)Convert.ChangeType(noticeParams[2], typeof(int));
			if (iType == 0)
			{
				noticeParams[1] = GameApp.GetLocalization().GetText("UILocal", 40089);
			}
			else if (iType == 1)
			{
				noticeParams[1] = GameApp.GetLocalization().GetText("UILocal", 40090);
			}
			else
			{
				noticeParams[1] = GameApp.GetLocalization().GetText("UILocal", 40091);
			}
			DBPetData petData = DBManager.GetDBPet().GetPetData(cardId);
			noticeParams[2] = string.Concat(new object[]
			{
				"<a href='CardView' pram='",
				cardId.ToString(),
				"'/>",
				petData.Rank,
				GameApp.GetLocalization().GetText("UILocal", 40126),
				GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID),
				"</a>"
			});
			break;
		}
		case ChatSubtype.CHAT_SUBTYPE_RESERVED2:
		{
			// The value in field 1 offsets a UILocal text id from 2000.
			int num = (int)Convert.ChangeType(noticeParams[1], typeof(int));
			noticeParams[1] = GameApp.GetLocalization().GetText("UILocal", 2000 + num);
			break;
		}
		case ChatSubtype.CHAT_SUBTYPE_RESERVED3:
		case ChatSubtype.CHAT_SUBTYPE_RESERVED4:
		{
			// The card link replaces slot 1, which held the card id.
			int cardId = (int)Convert.ChangeType(noticeParams[1], typeof(int));
			DBPetData petData = DBManager.GetDBPet().GetPetData(cardId);
			noticeParams[1] = string.Concat(new object[]
			{
				"<a href='CardView' pram='",
				cardId.ToString(),
				"'/>",
				petData.Rank,
				GameApp.GetLocalization().GetText("UILocal", 40126),
				GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID),
				"</a>"
			});
			break;
		}
		}
		content = string.Format(noticeFormat, noticeParams);
	}

	/// <summary>
	/// The server sends one mail title per message. It is wrapped in a one-item list because
	/// OnMailList takes a list. Any nonzero state marks the mail as read. The send time is kept
	/// both as raw seconds (USendTime) and as converted local time.
	/// </summary>
	public void HandleMailTitle(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckMailTitle tAckMailTitle = new TAckMailTitle();
		// The instance created above only supplies the target type; the converted struct replaces
		// it.
		tAckMailTitle = (TAckMailTitle)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckMailTitle.GetType());
		Debuger.Log(string.Concat(new object[]
		{
			"HandleMailTitle =",
			tAckMailTitle.title,
			" mailId=",
			tAckMailTitle.mailId,
			" type=",
			tAckMailTitle.type,
			"sendTime=",
			tAckMailTitle.sendTime
		}));
		List<MailItemData> mails = new List<MailItemData>();
		MailItemData mailItemData = new MailItemData();
		mailItemData.ID = tAckMailTitle.mailId;
		mailItemData.Title = tAckMailTitle.title;
		mailItemData.MailTypeEnum = tAckMailTitle.type;
		mailItemData.IsRead = Convert.ToBoolean(tAckMailTitle.state);
		mailItemData.SendTime = CommonFunc.SecondsToLocalTime(tAckMailTitle.sendTime);
		mailItemData.USendTime = tAckMailTitle.sendTime;
		mails.Add(mailItemData);
		GameApp.GetMainRole().LocalPlayerMail.OnMailList(mails);
	}

	/// <summary>
	/// The mail body follows the header as length bytes of UTF-8 text. Array.Copy throws
	/// ArgumentException if the buffer is shorter than the header size plus length.
	/// </summary>
	public void HandleMailContent(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckMailContent tAckMailContent = new TAckMailContent();
		tAckMailContent = (TAckMailContent)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckMailContent.GetType());
		int startIndex = Marshal.SizeOf(tAckMailContent);
		byte[] contentBytes = new byte[(int)tAckMailContent.length];
		Array.Copy(recvbuf, startIndex, contentBytes, 0, (int)tAckMailContent.length);
		string content = Encoding.UTF8.GetString(contentBytes);
		MailItemData mailItemData = new MailItemData();
		mailItemData.Content = content;
		mailItemData.SendTime = CommonFunc.SecondsToLocalTime(tAckMailContent.sendTime);
		mailItemData.IsRead = Convert.ToBoolean(tAckMailContent.state);
		mailItemData.ID = tAckMailContent.mailId;
		// Only the id and the decoded text reach the mail store here.
		GameApp.GetMainRole().LocalPlayerMail.OnMailRead((long)tAckMailContent.mailId, content);
	}

	public void HandleLevelUp2(byte[] recvbuf, int indent, NetSocket socket)
	{
		TNtyUserLevelUP2 tNtyUserLevelUP = new TNtyUserLevelUP2();
		tNtyUserLevelUP = (TNtyUserLevelUP2)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tNtyUserLevelUP.GetType());
	}

	public void HandleLevelUp(byte[] recvbuf, int indent, NetSocket socket)
	{
	}

	/// <summary>
	/// Error 11 and an empty list get the same handling: notice 40006 is shown, PVPWnd.FromWnd is
	/// cleared, the HUD is re-activated if it is open, and PVPData is left untouched. Otherwise the
	/// rank list is rebuilt and either opened from the HUD with a fade or pushed to PVPWnd.
	/// </summary>
	public void HandPvpRankList(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckPvPRank tAckPvPRank = new TAckPvPRank();
		tAckPvPRank = (TAckPvPRank)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckPvPRank.GetType());
		Debuger.Log("********************HandPvpRankList error " + tAckPvPRank.msgNote.uMsgErrno);
		// The waiting window is closed for every reply before any branch, including the error
		// returns; WaitingWnd must be registered.
		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (waitingWnd.IsOpen())
		{
			waitingWnd.CloseWnd();
		}
		if (tAckPvPRank.msgNote.uMsgErrno == 11u)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("40006", true, null);
			HUDWnd hUDWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
			PVPWnd pVPWnd = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
			if (pVPWnd != null)
			{
				pVPWnd.FromWnd = string.Empty;
			}
			if (hUDWnd != null && hUDWnd.IsOpen())
			{
				hUDWnd.SetActive(true);
			}
			return;
		}
		if (tAckPvPRank.uCount == 0u)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("40006", true, null);
			HUDWnd hUDWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
			PVPWnd pVPWnd = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
			if (pVPWnd != null)
			{
				pVPWnd.FromWnd = string.Empty;
			}
			if (hUDWnd != null && hUDWnd.IsOpen())
			{
				hUDWnd.SetActive(true);
			}
			return;
		}
		Debuger.Log("====Receive HandPvpRankList,size:" + tAckPvPRank.uCount);
		// Rank records follow the header back to back. For example, with a 16-byte header and
		// 40-byte records, three records start at offsets 16, 56 and 96, and the buffer must hold
		// at least 136 bytes.
		int offset = Marshal.SizeOf(tAckPvPRank);
		// The stored list is cleared first, so each reply replaces the ranking instead of adding
		// to it.
		PVPData.Instance().ClearAll();
		for (uint rankIndex = 0u; rankIndex < tAckPvPRank.uCount; rankIndex += 1u)
		{
			TPVPRankStruct tPVPRankStruct = new TPVPRankStruct();
			int rankSize = Marshal.SizeOf(typeof(TPVPRankStruct));
			byte[] rankBytes = new byte[rankSize];
			Array.Copy(recvbuf, offset, rankBytes, 0, rankSize);
			tPVPRankStruct = (TPVPRankStruct)CLIENT_PROTOCOL_DEFINE.BytesToStruct(rankBytes, tPVPRankStruct.GetType());
			PVPData.Instance().AddPVPData(tPVPRankStruct);
			offset += rankSize;
			Debuger.Log(string.Concat(new object[]
			{
				"====receive pvp rank list:",
				rankIndex,
				" ",
				tPVPRankStruct.uRank,
				"playerId: ",
				tPVPRankStruct.uPlayerId,
				" LocationCard1#",
				tPVPRankStruct.LocationCard1,
				" LocationCard2#",
				tPVPRankStruct.LocationCard2,
				" LocationCard3#",
				tPVPRankStruct.LocationCard3
			}));
			Debuger.Log(string.Concat(new object[]
			{
				"====name",
				tPVPRankStruct.kPlayerName,
				"uTeamRank: ",
				tPVPRankStruct.uTeamRank,
				" lastRank:",
				tPVPRankStruct.uLastRank,
				" canGet:",
				tPVPRankStruct.bIsCanGet,
				" Score ",
				tPVPRankStruct.uTeanScore
			}));
		}
		// Sorting runs once, after all records are added, so the arrival order in the buffer does
		// not matter.
		PVPData.Instance().SortPVPByRank();
		HUDWnd hUDWnd3 = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
		// When PvP was opened from the HUD, the fade's fade-out callback opens it. If goFadeInOut
		// is null, no callback is set and FadeInOpenPvP is not called from here.
		if (hUDWnd3 != null && hUDWnd3.IsHudOpenPvP)
		{
			GameApp.GetUIManager().StartFadeInOut();
			if (GameApp.GetUIManager().goFadeInOut != null)
			{
				GameApp.GetUIManager().goFadeInOut.GetComponent<FadeInOut>().OnFadeOut = new FadeInOut.FadeFinish(hUDWnd3.FadeInOpenPvP);
			}
		}
		else
		{
			// On this path PVPWnd is dereferenced without a check, so it must be registered.
			GameApp.GetUIManager().CloseWnd("AthleticsWnd");
			PVPWnd pVPWnd = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
			pVPWnd.OnPVPDataReceive();
		}
	}

	/// <summary>
	/// The buffer is not parsed; any reply clears the stored IAPBill preference to an empty string.
	/// </summary>
	public void HandleIAPVerifyResult(byte[] recvbuf, int indent, NetSocket socket)
	{
		Debuger.Log("********** **********HandleIAPVerifyResult ");
		PlayerPrefs.SetString("IAPBill", string.Empty);
	}

	/// <summary>
	/// The error code is passed to the window whatever its value, including zero, and only while
	/// PVPWnd is open.
	/// </summary>
	public void HandleBuyPvpCountResult(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckBuyRankPVPCount tAckBuyRankPVPCount = new TAckBuyRankPVPCount();
		tAckBuyRankPVPCount = (TAckBuyRankPVPCount)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckBuyRankPVPCount.GetType());
		PVPWnd pVPWnd = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
		if (pVPWnd.IsOpen())
		{
			pVPWnd.OnBuyFightNumFail(tAckBuyRankPVPCount.msgNote.uMsgErrno);
		}
	}

	/// <summary>
	/// Error 0 sends the fight report to PVPWnd and returns before the waiting window is closed.
	/// Codes 2, 4, 5 and 6 map to tip ids 163, 162, 154 and 164. Any other nonzero code only closes
	/// the waiting window.
	/// </summary>
	public void HandlePvpResult(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckPvP tAckPvP = new TAckPvP();
		tAckPvP = (TAckPvP)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckPvP.GetType());
		Debuger.Log("********************HandPvpRankList error " + tAckPvP.msgNote.uMsgErrno);
		if (tAckPvP.msgNote.uMsgErrno == 0u)
		{
			PVPWnd pVPWnd = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
			pVPWnd.OnFightReportReceive(false);
			return;
		}
		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (waitingWnd.IsOpen())
		{
			waitingWnd.CloseWnd();
		}
		if (tAckPvP.msgNote.uMsgErrno == 2u)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("163", true, null);
			return;
		}
		if (tAckPvP.msgNote.uMsgErrno == 4u)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("162", true, null);
			return;
		}
		if (tAckPvP.msgNote.uMsgErrno == 5u)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("154", true, null);
			return;
		}
		if (tAckPvP.msgNote.uMsgErrno == 6u)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("164", true, null);
			return;
		}
	}

	/// <summary>
	/// Codes 8, 9 or 10, and 12 show tips 160, 161 and 165. Every other code, including unlisted
	/// nonzero ones, reaches the success path, which passes iLastRank to PVPWnd only while it is
	/// open.
	/// </summary>
	public void HandleRespondGetPvPReward(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckPvPRankRewrd tAckPvPRankRewrd = new TAckPvPRankRewrd();
		tAckPvPRankRewrd = (TAckPvPRankRewrd)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckPvPRankRewrd.GetType());
		Debuger.Log(string.Concat(new object[]
		{
			"HandlePvpResult errorno:",
			tAckPvPRankRewrd.msgNote.uMsgErrno,
			" rewardID:",
			tAckPvPRankRewrd.uRewardRuleId,
			" lastRank:",
			tAckPvPRankRewrd.iLastRank
		}));
		if (tAckPvPRankRewrd.msgNote.uMsgErrno == 8u)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("160", true, null);
			return;
		}
		if (tAckPvPRankRewrd.msgNote.uMsgErrno == 9u || tAckPvPRankRewrd.msgNote.uMsgErrno == 10u)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("161", true, null);
			return;
		}
		if (tAckPvPRankRewrd.msgNote.uMsgErrno == 12u)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("165", true, null);
			return;
		}
		PVPWnd pVPWnd = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
		if (pVPWnd.IsOpen())
		{
			pVPWnd.GetRewardSuccess(tAckPvPRankRewrd.iLastRank);
		}
	}

	public void HandleShowCard(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckShowCard tAckShowCard = new TAckShowCard();
		tAckShowCard = (TAckShowCard)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckShowCard.GetType());
		Debuger.Log(string.Concat(new object[]
		{
			"HandleShowCard temp ",
			tAckShowCard.uCardTemplateId,
			" level  ",
			tAckShowCard.uCardLevel,
			" roleId ",
			tAckShowCard.senderRoleId
		}));
	}

	/// <summary>
	/// Codes 1 to 3 show failure tips 167 to 169; any other code counts as a purchase.
	/// </summary>
	public void HandleRespondBuyPrestigeItem(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckReqBuyPrestigeItem tAckReqBuyPrestigeItem = new TAckReqBuyPrestigeItem();
		tAckReqBuyPrestigeItem = (TAckReqBuyPrestigeItem)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckReqBuyPrestigeItem.GetType());
		if (tAckReqBuyPrestigeItem.msgNote.uMsgErrno == 1u)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("167", true, null);
			return;
		}
		if (tAckReqBuyPrestigeItem.msgNote.uMsgErrno == 2u)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("168", true, null);
			return;
		}
		if (tAckReqBuyPrestigeItem.msgNote.uMsgErrno == 3u)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("169", true, null);
			return;
		}
		string itemName = string.Empty;
		// The item name is taken from the selected entry's label up to the first '*'; for example
		// "Potion*5" gives "Potion". With no selection, param1 is replaced with an empty string.
		if (PrestigeShopWnd.Instance.CurSelectItem != null)
		{
			itemName = PrestigeShopWnd.Instance.CurSelectItem.GetComponent<PrestigeTemplateControl>().ItemNameLbl.text;
			string[] nameParts = itemName.Split(new char[]
			{
				'*'
			});
			itemName = nameParts[0];
		}
		string msgContent = GameApp.GetLocalization().GetText("TipsLocal", "170").Replace("param1", itemName);
		GameApp.GetUIManager().PopNotifyMessageWnd(msgContent, true, null);
	}

	public void HandleUpdatePvPRewardState(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckPvPRewrdState tAckPvPRewrdState = new TAckPvPRewrdState();
		tAckPvPRewrdState = (TAckPvPRewrdState)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckPvPRewrdState.GetType());
		// Only state 1 enables the reward; every other value, including negatives, disables it.
		if (tAckPvPRewrdState.iRewardState == 1)
		{
			PVPData.Instance().IsCanGetReward = true;
			return;
		}
		PVPData.Instance().IsCanGetReward = false;
	}

	/// <summary>
	/// A nonzero iSuccess shows tip 185 with the attacker's name. When iSuccess is 0, the returned
	/// rank is looked up in the PK table. A null or empty interval gives tip 199 with the name
	/// only; otherwise tip 184 shows the name and the rank.
	/// </summary>
	public void HandleNoticePvPResult(byte[] recvbuf, int indent, NetSocket socket)
	{
		TNoticePvPResult tNoticePvPResult = new TNoticePvPResult();
		tNoticePvPResult = (TNoticePvPResult)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tNoticePvPResult.GetType());
		Debuger.Log(string.Concat(new object[]
		{
			"******************** success  ret rank:",
			tNoticePvPResult.iRetRank,
			" name:",
			tNoticePvPResult.strAttackerName,
			" id:",
			tNoticePvPResult.uAttackerId
		}));
		string msgContent = string.Empty;
		if (tNoticePvPResult.iSuccess == 0)
		{
			if (string.IsNullOrEmpty(DBManager.GetDBPK().GetRankInterval((int)tNoticePvPResult.iRetRank)))
			{
				msgContent = GameApp.GetLocalization().GetText("TipsLocal", "199").Replace("param1", tNoticePvPResult.strAttackerName);
			}
			else
			{
				msgContent = GameApp.GetLocalization().GetText("TipsLocal", "184").Replace("param1", tNoticePvPResult.strAttackerName).Replace("param2", tNoticePvPResult.iRetRank.ToString());
			}
		}
		else
		{
			msgContent = GameApp.GetLocalization().GetText("TipsLocal", "185").Replace("param1", tNoticePvPResult.strAttackerName);
		}
		GameApp.GetUIManager().PopNotifyMessageWnd(msgContent, true, null);
	}

	/// <summary>
	/// On any error the shop state is left unchanged. Otherwise the refresh time is stored and
	/// uiShopCount item records are read after the header, in the same way as the PvP rank list. A
	/// single item updates one slot through UpdateData, while zero or several items replace the
	/// whole list through SetDataList.
	/// </summary>
	public void HandleMysticalItem(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckMysticalShopItem tAckMysticalShopItem = new TAckMysticalShopItem();
		tAckMysticalShopItem = (TAckMysticalShopItem)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckMysticalShopItem.GetType());
		Debuger.Log(string.Concat(new object[]
		{
			"******************** HandleMyprestigeItem  count:",
			tAckMysticalShopItem.uiShopCount,
			" name:",
			tAckMysticalShopItem.uiNextFreshTime
		}));
		if (tAckMysticalShopItem.msgNote.uMsgErrno != 0u)
		{
			Debuger.LogWarning("HandleMyprestigeItem error " + tAckMysticalShopItem.msgNote.uMsgErrno);
			return;
		}
		RoleMystericalShop.Instance().SetRefleshTime(tAckMysticalShopItem.uiNextFreshTime);
		List<RoleMysticalShopItem> shopItems = new List<RoleMysticalShopItem>();
		int offset = Marshal.SizeOf(tAckMysticalShopItem);
		for (int i = 0; i < tAckMysticalShopItem.uiShopCount; i++)
		{
			// Each wire record is copied into its own buffer and converted, then only its good id,
			// slot id and buy state are carried into the role-side item.
			PlayerMysticalShopItem playerMysticalShopItem = new PlayerMysticalShopItem();
			int itemSize = Marshal.SizeOf(typeof(PlayerMysticalShopItem));
			byte[] itemBytes = new byte[itemSize];
			Array.Copy(recvbuf, offset, itemBytes, 0, itemSize);
			playerMysticalShopItem = (PlayerMysticalShopItem)CLIENT_PROTOCOL_DEFINE.BytesToStruct(itemBytes, playerMysticalShopItem.GetType());
			RoleMysticalShopItem roleMysticalShopItem = new RoleMysticalShopItem();
			roleMysticalShopItem.iGoodID = playerMysticalShopItem.iGoodID;
			roleMysticalShopItem.iSlotID = playerMysticalShopItem.iSlotID;
			roleMysticalShopItem.uiBuyState = playerMysticalShopItem.uiBuyState;
			shopItems.Add(roleMysticalShopItem);
			offset += itemSize;
		}
		// Count 1 is treated as a one-slot update, so a full list that happens to hold one item is
		// also applied as an update.
		if (shopItems.Count == 1)
		{
			RoleMystericalShop.Instance().UpdateData(shopItems[0]);
		}
		else
		{
			RoleMystericalShop.Instance().SetDataList(shopItems);
		}
	}

	/// <summary>
	/// The result is forwarded to the shop singleton: the error code on failure, or the bought ID
	/// cast to uint on success.
	/// </summary>
	public void HandleBuyMysticalItem(byte[] recvbuf, int Indent, NetSocket socket)
	{
		TAckBuyMysticalShopItem tAckBuyMysticalShopItem = new TAckBuyMysticalShopItem();
		tAckBuyMysticalShopItem = (TAckBuyMysticalShopItem)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckBuyMysticalShopItem.GetType());
		Debuger.Log(string.Concat(new object[]
		{
			"******************** TAckBuyMysticalShopItem ID:",
			tAckBuyMysticalShopItem.ID,
			",",
			tAckBuyMysticalShopItem.msgNote.uMsgErrno
		}));
		if (tAckBuyMysticalShopItem.msgNote.uMsgErrno != 0u)
		{
			Debuger.LogWarning("HandleMyprestigeItem error " + tAckBuyMysticalShopItem.msgNote.uMsgErrno);
			RoleMystericalShop.Instance().ExecError(tAckBuyMysticalShopItem.msgNote.uMsgErrno);
			return;
		}
		RoleMystericalShop.Instance().ExecSuccess((uint)tAckBuyMysticalShopItem.ID);
	}

	/// <summary>
	/// Only a failed refresh is acted on here; a zero error code returns without changing shop
	/// state.
	/// </summary>
	public void HandleFreshMysticalItem(byte[] recvbuf, int Indent, NetSocket socket)
	{
		TAckRefreshMysticalShopItem tAckRefreshMysticalShopItem = new TAckRefreshMysticalShopItem();
		tAckRefreshMysticalShopItem = (TAckRefreshMysticalShopItem)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckRefreshMysticalShopItem.GetType());
		Debuger.Log("******************** TAckRefreshMysticalShopItem " + tAckRefreshMysticalShopItem.msgNote.uMsgErrno);
		if (tAckRefreshMysticalShopItem.msgNote.uMsgErrno != 0u)
		{
			RoleMystericalShop.Instance().ExecError(tAckRefreshMysticalShopItem.msgNote.uMsgErrno);
			Debuger.LogWarning("HandleFreshMysticalItem error " + tAckRefreshMysticalShopItem.msgNote.uMsgErrno);
			return;
		}
	}

	/// <summary>
	/// Error 32 opens APRegainWnd. If the waiting window is still open, the opening is deferred
	/// through its callback, so it follows the waiting window instead of appearing under it. Error
	/// 52 shows touch tip 85. Any other code records the contest outcome.
	/// </summary>
	public void HandleAckPVP_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckMsgAcceptPVP tAckMsgAcceptPVP = new TAckMsgAcceptPVP();
		tAckMsgAcceptPVP = (TAckMsgAcceptPVP)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckMsgAcceptPVP.GetType());
		Debuger.Log(string.Concat(new object[]
		{
			"HandleAckPVE_GS unID ",
			tAckMsgAcceptPVP.unPVPUserID,
			" Condition  ",
			tAckMsgAcceptPVP.uPvPRet
		}));
		if (tAckMsgAcceptPVP.msgNote.uMsgErrno == 32u)
		{
			WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			// OnReceiveClose runs before IsOpen is checked, so the branch below sees the waiting
			// window's state after that call.
			waitingWnd.OnReceiveClose();
			if (waitingWnd.IsOpen())
			{
				WaitingWnd.WaitingCallback callback = delegate
				{
					GameApp.GetUIManager().OpenWnd("APRegainWnd", true, true, eUILayer.MaxLayer);
				};
				waitingWnd.SetCallback(callback);
			}
			else
			{
				GameApp.GetUIManager().OpenWnd("APRegainWnd", true, true, eUILayer.MaxLayer);
			}
			return;
		}
		if (tAckMsgAcceptPVP.msgNote.uMsgErrno == 52u)
		{
			GameApp.GetUIManager().PopTouchTipsWnd(null, "85", string.Empty, "3");
			return;
		}
		LevelWnd levelWnd = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
		// A uPvPRet of 2 is passed as true to both LevelData and the explore scene. LevelWnd and
		// its levelDBData must be available, because they are dereferenced without a check.
		LevelData.Instance().SetLevelData((uint)levelWnd.levelDBData.ID, tAckMsgAcceptPVP.uPvPRet == 2, false);
		ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
		exploreScene.SetContestResult(tAckMsgAcceptPVP.uPvPRet == 2);
		Debuger.Log("======================================================= PVP Result: " + tAckMsgAcceptPVP.uPvPRet);
	}

	public void HandleTestProtocol_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckProtocolTest tAckProtocolTest = new TAckProtocolTest();
		tAckProtocolTest = (TAckProtocolTest)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckProtocolTest.GetType());
	}

	/// <summary>
	/// Codes 16, 17, 18 and 20 show OK boxes with ids 6, 5, 7 and 129. Any other code, including
	/// zero, shows nothing.
	/// </summary>
	public void HandleStarExchangeCard_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckStarExchangeCard tAckStarExchangeCard = new TAckStarExchangeCard();
		tAckStarExchangeCard = (TAckStarExchangeCard)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckStarExchangeCard.GetType());
		Debuger.Log(string.Concat(new object[]
		{
			"HandleStarExchangeCard_GS , map id:",
			tAckStarExchangeCard.unMapID,
			" id:",
			tAckStarExchangeCard.unID
		}));
		if (tAckStarExchangeCard.msgNote.uMsgErrno == 16u)
		{
			GameApp.GetUIManager().PopOkMsgBoxWnd(null, "6", string.Empty, "1");
		}
		else if (tAckStarExchangeCard.msgNote.uMsgErrno == 17u)
		{
			GameApp.GetUIManager().PopOkMsgBoxWnd(null, "5", string.Empty, "1");
		}
		else if (tAckStarExchangeCard.msgNote.uMsgErrno == 18u)
		{
			GameApp.GetUIManager().PopOkMsgBoxWnd(null, "7", string.Empty, "1");
		}
		else if (tAckStarExchangeCard.msgNote.uMsgErrno == 20u)
		{
			GameApp.GetUIManager().PopOkMsgBoxWnd(null, "129", string.Empty, "1");
		}
	}
}
