/*
 * Adds up the stars the player has earned on a map. The level table supplies the map's stage IDs,
 * each stage's star count comes from its LevelData record, and stages with no record add nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelDataMangager
{
    public LevelDataMangager()
    {

    }

    //根据不同地图ID  返回当前的已经获得的星星
    public static int GetStarsNumByMapID(int id)
    {
        // Takes a stage ID, not a map ID: the stars are counted over that stage's MapID. An ID
        // missing from the level table gives 0.
        int starCount = 0;
        LevelDBData level = DBManager.GetDBLevel().GetLevelDBDataByID(id);

        if (level != null)
        {
            List<int> idList = DBManager.GetDBLevel().GetLevelIDListByMapId(level.MapID);

            for (int i = 0; i < idList.Count; i++)
            {
                PerLevelData perLevelData;

                perLevelData = LevelData.Instance().GetDataByID(idList[i]);
                if (perLevelData != null)
                {
                    starCount += perLevelData.GetStarNum();
                }
            }
        }
        return starCount;
    }

    //根据对应的地图ID  返回当前这个地图获得的星星
    public static int GetStarsTotalNumByMap(int map)
    {
        // Takes the map ID directly; otherwise it sums the same way as GetStarsNumByMapID.
        int starCount = 0;
        List<int> idList = DBManager.GetDBLevel().GetLevelIDListByMapId(map);

        for (int i = 0; i < idList.Count; i++)
        {
            PerLevelData perLevelData = LevelData.Instance().GetDataByID(idList[i]);

            if (perLevelData != null)
            {
                starCount += perLevelData.GetStarNum();
            }
        }

        return starCount;
    }
}
