/*
 * Exposes the monster detail component that TowerLevelInfoWnd fills with tower or guild boss data.
 */
using UnityEngine;

public class TowerLevelMonstersInfo : MonoBehaviour
{
	public MonstersDetailWndComponent monstersDetailWndComp;
}
