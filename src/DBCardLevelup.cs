/*
 * Loads a per-level experience table from an XML text resource into a dictionary keyed by level,
 * then answers experience queries for ranks 1 to 6. Each row carries, per rank, a per-level amount
 * (EXP_n) and a running total (EXPTotal_n). The lookup methods pick one of these fields by rank,
 * and GetPreviewData uses both to turn a raw experience total into a level plus progress within
 * that level. LoadData must run before any query, since nothing else fills the dictionary.
 * PreviewLevelUpData is the small result object of that conversion.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Collections.Generic;

public class DBCardLevelup
{ 
	/// <summary>
	/// Keyed by each row's Level and filled only by LoadData, which keeps the first row for a
	/// repeated level.
	/// </summary>
	private Dictionary<int, CardLevelupDBData> DicLevelupData = new Dictionary<int, CardLevelupDBData>();

	public DBCardLevelup()
	{
	}

	/// <summary>
	/// Hands out the live dictionary itself, so changes the caller makes show up in every later
	/// lookup.
	/// </summary>
	public Dictionary<int, CardLevelupDBData> GetLevelupDic()
	{
		return DicLevelupData;
	}
   
	/// <summary>
	/// Returns null for a level that was never loaded, since TryGetValue leaves the out value at
	/// its default.
	/// </summary>
	public CardLevelupDBData GetLevelupDataByLevel(int level)
	{
		CardLevelupDBData _LevelupData = null;
		DicLevelupData.TryGetValue(level, out _LevelupData);
		return _LevelupData;
	}

	/// <summary>
	/// Picks the running total EXPTotal_n for the given rank, and a rank outside 1 to 6 falls to
	/// the default case and yields 0. The level must be in the table: for an absent level the
	/// lookup leaves the record null and the field read throws a NullReferenceException.
	/// </summary>
	public int GetTotalExpByRank(int level, int rank)
	{
		CardLevelupDBData _LevelupData = null;
		DicLevelupData.TryGetValue(level, out _LevelupData);
		
		int resultExp = 0;
		switch(rank)
		{
		case 1:
            resultExp = _LevelupData.EXPTotal_1;
            break;
        case 2:
            resultExp = _LevelupData.EXPTotal_2;
            break;
        case 3:
            resultExp = _LevelupData.EXPTotal_3;
            break;
        case 4:
            resultExp = _LevelupData.EXPTotal_4;
            break;
        case 5:
            resultExp = _LevelupData.EXPTotal_5;
            break;
        case 6:
            resultExp = _LevelupData.EXPTotal_6;
            break;
		default:break;
		}
		return resultExp;
	}
    /// <summary>
    /// Same lookup as GetTotalExpByRank but reads the per-level amount EXP_n; for example, level 5
    /// and rank 2 return that row's EXP_2.
    /// </summary>
    public int GetThisLevelExpByRank(int level, int rank)
    {
        CardLevelupDBData _LevelupData = null;
        DicLevelupData.TryGetValue(level, out _LevelupData);

        int resultExp = 0;
        switch (rank)
        {
            case 1:
                resultExp = _LevelupData.EXP_1;
                break;
            case 2:
                resultExp = _LevelupData.EXP_2;
                break;
            case 3:
                resultExp = _LevelupData.EXP_3;
                break;
            case 4:
                resultExp = _LevelupData.EXP_4;
                break;
            case 5:
                resultExp = _LevelupData.EXP_5;
                break;
            case 6:
                resultExp = _LevelupData.EXP_6;
                break;
            default: break;
        }
        return resultExp;
    }
    /// <summary>
    /// Reads exactly the same EXP_n field as GetThisLevelExpByRank, so both return equal values for
    /// any level and rank.
    /// </summary>
    public int GetLevelUpExpByRank(int level, int rank)
	{
        CardLevelupDBData _LevelupData = null;
        DicLevelupData.TryGetValue(level, out _LevelupData);

        int resultExp = 0;
        switch (rank)
        {
            case 1:
                resultExp = _LevelupData.EXP_1;
                break;
            case 2:
                resultExp = _LevelupData.EXP_2;
                break;
            case 3:
                resultExp = _LevelupData.EXP_3;
                break;
            case 4:
                resultExp = _LevelupData.EXP_4;
                break;
            case 5:
                resultExp = _LevelupData.EXP_5;
                break;
            case 6:
                resultExp = _LevelupData.EXP_6;
                break;
            default: break;
        }
        return resultExp;
	}
    

	/// <summary>
	/// Converts an accumulated experience total into a level and the progress within that level for
	/// one rank, without going past MaxLevel. It walks the table in enumeration order and stops at
	/// the first row at or below MaxLevel whose running total exceeds TotleExp. The result is the
	/// previous level, with the row's EXP_n as the span and the excess over the previous row's
	/// total as the progress. Rows are expected in ascending level order, as LoadData adds them
	/// from the file. If no row matches, for example when rank is outside 1 to 6, every field of
	/// the returned object stays 0.
	/// </summary>
	public PreviewLevelUpData GetPreviewData(int TotleExp,int rank,int MaxLevel)
	{
		PreviewLevelUpData _PreviewLevelUpData = new PreviewLevelUpData();

		foreach(KeyValuePair<int, CardLevelupDBData> KeyValue in DicLevelupData)
		{
			// Only one of the six rank blocks can apply per call, and the blocks differ only in
			// which EXP_n and EXPTotal_n fields they read.
			if(rank == 1 && KeyValue.Value.Level <= MaxLevel)
			{
                // Example: EXPTotal_1 is 0, 100 and 250 for levels 1 to 3, EXP_1 is 150 at level
                // 3, TotleExp is 180 and MaxLevel is 10. Levels 1 and 2 are passed over and level
                // 3 matches, giving Level 2, ThisTimeMaxExp 150 and ThisTimeCurrentExp 180 - 100 =
                // 80.
                if (KeyValue.Value.EXPTotal_1 > TotleExp)
                {
                
					_PreviewLevelUpData.Level = KeyValue.Value.Level - 1;
					_PreviewLevelUpData.ThisTimeMaxExp = KeyValue.Value.EXP_1;
					// Reads the previous level's running total, so the row for Level - 1 must be
					// loaded; otherwise the indexer throws KeyNotFoundException.
					_PreviewLevelUpData.ThisTimeCurrentExp = TotleExp - DicLevelupData[KeyValue.Value.Level - 1].EXPTotal_1;

                    break;
				}
				else if(KeyValue.Value.Level == MaxLevel && KeyValue.Value.EXPTotal_1 <= TotleExp)
				{
                    // At level 100 no next row is read, and both the span and the progress are
                    // reported as 0.
                    if(KeyValue.Value.Level == 100)
                    {
                        _PreviewLevelUpData.Level = KeyValue.Value.Level;
					    _PreviewLevelUpData.ThisTimeMaxExp = 0;
					    _PreviewLevelUpData.ThisTimeCurrentExp = 0;
                        break;
                    }

					_PreviewLevelUpData.Level = KeyValue.Value.Level;
					// The span comes from the next level's EXP_n, so the row for MaxLevel + 1 must
					// be loaded.
					_PreviewLevelUpData.ThisTimeMaxExp = DicLevelupData[KeyValue.Value.Level + 1].EXP_1;
					_PreviewLevelUpData.ThisTimeCurrentExp = TotleExp - KeyValue.Value.EXPTotal_1;
                    // Keeps the progress strictly below the span. For example, with MaxLevel 3, a
                    // level-3 total of 250, a next EXP_1 of 200 and TotleExp 500, the progress of
                    // 250 becomes 199.
                    if (_PreviewLevelUpData.ThisTimeCurrentExp >= _PreviewLevelUpData.ThisTimeMaxExp)
                        _PreviewLevelUpData.ThisTimeCurrentExp = _PreviewLevelUpData.ThisTimeMaxExp - 1;
                    break;
				}
			}

			// Ranks 2 to 6 repeat the rank-1 logic on their own numbered fields, so a change to
			// one block needs the same change in the others.
			if(rank == 2 && KeyValue.Value.Level <= MaxLevel)
			{
               if (KeyValue.Value.EXPTotal_2 > TotleExp)
                {
                
					_PreviewLevelUpData.Level = KeyValue.Value.Level - 1;
					_PreviewLevelUpData.ThisTimeMaxExp = KeyValue.Value.EXP_2;
					_PreviewLevelUpData.ThisTimeCurrentExp = TotleExp - DicLevelupData[KeyValue.Value.Level - 1].EXPTotal_2;

                    break;
				}
                else if(KeyValue.Value.Level == MaxLevel && KeyValue.Value.EXPTotal_2 <= TotleExp)
				{
                    if(KeyValue.Value.Level == 100)
                    {
                        _PreviewLevelUpData.Level = KeyValue.Value.Level;
					    _PreviewLevelUpData.ThisTimeMaxExp = 0;
					    _PreviewLevelUpData.ThisTimeCurrentExp = 0;
                        break;
                    }

					_PreviewLevelUpData.Level = KeyValue.Value.Level;
					_PreviewLevelUpData.ThisTimeMaxExp = DicLevelupData[KeyValue.Value.Level + 1].EXP_2;
					_PreviewLevelUpData.ThisTimeCurrentExp = TotleExp - KeyValue.Value.EXPTotal_2;
                    if (_PreviewLevelUpData.ThisTimeCurrentExp >= _PreviewLevelUpData.ThisTimeMaxExp)
                        _PreviewLevelUpData.ThisTimeCurrentExp = _PreviewLevelUpData.ThisTimeMaxExp - 1;
                    break;
				}
			}

			if(rank == 3 && KeyValue.Value.Level <= MaxLevel)
			{
                if (KeyValue.Value.EXPTotal_3 > TotleExp)
                {
                
					_PreviewLevelUpData.Level = KeyValue.Value.Level - 1;
					_PreviewLevelUpData.ThisTimeMaxExp = KeyValue.Value.EXP_3;
					_PreviewLevelUpData.ThisTimeCurrentExp = TotleExp - DicLevelupData[KeyValue.Value.Level - 1].EXPTotal_3;

                    break;
				}
                else if(KeyValue.Value.Level == MaxLevel && KeyValue.Value.EXPTotal_3 <= TotleExp)
				{
                    if(KeyValue.Value.Level == 100)
                    {
                        _PreviewLevelUpData.Level = KeyValue.Value.Level;
					    _PreviewLevelUpData.ThisTimeMaxExp = 0;
					    _PreviewLevelUpData.ThisTimeCurrentExp = 0;
                        break;
                    }

					_PreviewLevelUpData.Level = KeyValue.Value.Level;
					_PreviewLevelUpData.ThisTimeMaxExp = DicLevelupData[KeyValue.Value.Level + 1].EXP_3;
					_PreviewLevelUpData.ThisTimeCurrentExp = TotleExp - KeyValue.Value.EXPTotal_3;
                    if (_PreviewLevelUpData.ThisTimeCurrentExp >= _PreviewLevelUpData.ThisTimeMaxExp)
                        _PreviewLevelUpData.ThisTimeCurrentExp = _PreviewLevelUpData.ThisTimeMaxExp - 1;
                    break;
				}
			}

			if(rank == 4 && KeyValue.Value.Level <= MaxLevel)
			{
                if (KeyValue.Value.EXPTotal_4 > TotleExp)
                {
                
					_PreviewLevelUpData.Level = KeyValue.Value.Level - 1;
					_PreviewLevelUpData.ThisTimeMaxExp = KeyValue.Value.EXP_4;
					_PreviewLevelUpData.ThisTimeCurrentExp = TotleExp - DicLevelupData[KeyValue.Value.Level - 1].EXPTotal_4;

                    break;
				}
                else if (KeyValue.Value.Level == MaxLevel && KeyValue.Value.EXPTotal_4 <= TotleExp)
				{
                    if(KeyValue.Value.Level == 100)
                    {
                        _PreviewLevelUpData.Level = KeyValue.Value.Level;
					    _PreviewLevelUpData.ThisTimeMaxExp = 0;
					    _PreviewLevelUpData.ThisTimeCurrentExp = 0;
                        break;
                    }

					_PreviewLevelUpData.Level = KeyValue.Value.Level;
					_PreviewLevelUpData.ThisTimeMaxExp = DicLevelupData[KeyValue.Value.Level + 1].EXP_4;
					_PreviewLevelUpData.ThisTimeCurrentExp = TotleExp - KeyValue.Value.EXPTotal_4;
                    if (_PreviewLevelUpData.ThisTimeCurrentExp >= _PreviewLevelUpData.ThisTimeMaxExp)
                        _PreviewLevelUpData.ThisTimeCurrentExp = _PreviewLevelUpData.ThisTimeMaxExp - 1;
                    break;
				}
			}

			if(rank == 5 && KeyValue.Value.Level <= MaxLevel)
			{
                if (KeyValue.Value.EXPTotal_5 > TotleExp)
                {
                
					_PreviewLevelUpData.Level = KeyValue.Value.Level - 1;
					_PreviewLevelUpData.ThisTimeMaxExp = KeyValue.Value.EXP_5;
					_PreviewLevelUpData.ThisTimeCurrentExp = TotleExp - DicLevelupData[KeyValue.Value.Level - 1].EXPTotal_5;

                    break;
				}
                else if (KeyValue.Value.Level == MaxLevel && KeyValue.Value.EXPTotal_5 <= TotleExp)
				{
                    if (KeyValue.Value.Level == 100)
                    {
                        _PreviewLevelUpData.Level = KeyValue.Value.Level;
                        _PreviewLevelUpData.ThisTimeMaxExp = 0;
                        _PreviewLevelUpData.ThisTimeCurrentExp = 0;
                        break;
                    }

					_PreviewLevelUpData.Level = KeyValue.Value.Level;
					_PreviewLevelUpData.ThisTimeMaxExp = DicLevelupData[KeyValue.Value.Level + 1].EXP_5;
					_PreviewLevelUpData.ThisTimeCurrentExp = TotleExp - KeyValue.Value.EXPTotal_5;
                    if (_PreviewLevelUpData.ThisTimeCurrentExp >= _PreviewLevelUpData.ThisTimeMaxExp)
                        _PreviewLevelUpData.ThisTimeCurrentExp = _PreviewLevelUpData.ThisTimeMaxExp - 1;
                    break;
				}
			}

			if(rank == 6 && KeyValue.Value.Level <= MaxLevel)
			{
                if (KeyValue.Value.EXPTotal_6 > TotleExp)
                {
                
					_PreviewLevelUpData.Level = KeyValue.Value.Level - 1;
					_PreviewLevelUpData.ThisTimeMaxExp = KeyValue.Value.EXP_6;
					_PreviewLevelUpData.ThisTimeCurrentExp = TotleExp - DicLevelupData[KeyValue.Value.Level - 1].EXPTotal_6;

                    break;
				}
                else if (KeyValue.Value.Level == MaxLevel && KeyValue.Value.EXPTotal_6 <= TotleExp)
				{
                    if(KeyValue.Value.Level == 100)
                    {
                        _PreviewLevelUpData.Level = KeyValue.Value.Level;
					    _PreviewLevelUpData.ThisTimeMaxExp = 0;
					    _PreviewLevelUpData.ThisTimeCurrentExp = 0;
                        break;
                    }

					_PreviewLevelUpData.Level = KeyValue.Value.Level;
					_PreviewLevelUpData.ThisTimeMaxExp = DicLevelupData[KeyValue.Value.Level + 1].EXP_6;
					_PreviewLevelUpData.ThisTimeCurrentExp = TotleExp - KeyValue.Value.EXPTotal_6;
                    if (_PreviewLevelUpData.ThisTimeCurrentExp >= _PreviewLevelUpData.ThisTimeMaxExp)
                        _PreviewLevelUpData.ThisTimeCurrentExp = _PreviewLevelUpData.ThisTimeMaxExp - 1;
                    break;
				}
			}
		}

		return _PreviewLevelUpData;
	}

    /// <summary>
    /// Fills the table from the named resource, which must be a TextAsset holding XML whose root
    /// element has one child element per level. Each child becomes a CardLevelupDBData whose values
    /// are read by name through CommonFunc.XmlGetValue, with 0 passed as the fallback argument.
    /// Calling it again adds only levels that are not already present.
    /// </summary>
    public void LoadData(string fileName)
    {
        XmlDocument xmldoc = new XmlDocument();
        // With no resolver set, the XmlDocument does not fetch external DTDs or entities that the
        // text refers to.
        xmldoc.XmlResolver = null;

		TextAsset textAssetAchievement = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);

		// A missing resource logs an error and leaves the table as it was.
		if(textAssetAchievement == null)
		{
            Debug.LogError("<Load DBPel XML Failed>:filename = " + fileName);
			return;
		}

        // Parses the asset's text through a StringReader rather than a file path, so the XML only
        // has to exist as loaded resource text.
        xmldoc.Load(new StringReader(textAssetAchievement.text));

        XmlElement root = xmldoc.DocumentElement;

        foreach (XmlNode node in root.ChildNodes)
        {
            // Skips comments, whitespace and other non-element children so that they never become
            // rows.
            if (!(node is XmlElement)) continue;

			CardLevelupDBData _CardLevelupDBData = new CardLevelupDBData();
            _CardLevelupDBData.Level = CommonFunc.XmlGetValue<int>(node as XmlElement, "Level", 0);
			_CardLevelupDBData.RaceExpNumber = CommonFunc.XmlGetValue<int>(node as XmlElement, "RaceExpNumber", 0);
			_CardLevelupDBData.EXP_1 = CommonFunc.XmlGetValue<int>(node as XmlElement, "EXP_1", 0);
			_CardLevelupDBData.EXP_2 = CommonFunc.XmlGetValue<int>(node as XmlElement, "EXP_2", 0);
			_CardLevelupDBData.EXP_3 = CommonFunc.XmlGetValue<int>(node as XmlElement, "EXP_3", 0);
			_CardLevelupDBData.EXP_4 = CommonFunc.XmlGetValue<int>(node as XmlElement, "EXP_4", 0);
			_CardLevelupDBData.EXP_5 = CommonFunc.XmlGetValue<int>(node as XmlElement, "EXP_5", 0);
			_CardLevelupDBData.EXP_6 = CommonFunc.XmlGetValue<int>(node as XmlElement, "EXP_6", 0);
			_CardLevelupDBData.EXPTotal_1 = CommonFunc.XmlGetValue<int>(node as XmlElement, "EXPTotal_1", 0);
			_CardLevelupDBData.EXPTotal_2 = CommonFunc.XmlGetValue<int>(node as XmlElement, "EXPTotal_2", 0);
			_CardLevelupDBData.EXPTotal_3 = CommonFunc.XmlGetValue<int>(node as XmlElement, "EXPTotal_3", 0);
			_CardLevelupDBData.EXPTotal_4 = CommonFunc.XmlGetValue<int>(node as XmlElement, "EXPTotal_4", 0);
			_CardLevelupDBData.EXPTotal_5 = CommonFunc.XmlGetValue<int>(node as XmlElement, "EXPTotal_5", 0);
			_CardLevelupDBData.EXPTotal_6 = CommonFunc.XmlGetValue<int>(node as XmlElement, "EXPTotal_6", 0);

            // A repeated Level keeps the first row and quietly drops the later ones.
            if (!DicLevelupData.ContainsKey(_CardLevelupDBData.Level))
			{
                DicLevelupData.Add(_CardLevelupDBData.Level, _CardLevelupDBData);
			}
        }

        root = null;
        xmldoc = null;

    }
}

/// <summary>
/// Result of GetPreviewData: the level reached, ThisTimeMaxExp as the experience span of the level
/// being filled, and ThisTimeCurrentExp as the amount already gained in it. All three fields start
/// at 0.
/// </summary>
public class PreviewLevelUpData
{
	public int Level;
	public int ThisTimeMaxExp;
	public int ThisTimeCurrentExp;
}
