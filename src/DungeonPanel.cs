/*
 * Holds inspector references for the dungeon panel (row and unit prefabs, reward icon, title
 * labels, buttons, monster info component); there is no logic of its own.
 */
using UnityEngine;



public class DungeonPanel : MonoBehaviour
{
	public DungeonSingleTemplate prefabTemplate;
	public DungeonSingleUnit prefabUnit;
	
	
	public BlueRewardItemControl RewardIconPrefab;
	
	public GameObject prefabPanel;
	public GameObject PrefabUnitPanel;
	public UILabel BigTitle;
	public UILabel introTitle;
	
	public GameObject remainLabelParent;
	
	public DungeonSingleUnit PreviewUnit;
	public GameObject CloseButton;
	public GameObject fightButton;
	public GameObject peiZhiButton;
	public MonstersDetailWndComponent monsterInfoWndComp;
}
