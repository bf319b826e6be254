using UnityEngine;

/// <summary>
/// Monsters tab of MonstersInfoWnd: the grid of found monsters, the energy block and the view shown
/// when no monster is left.
/// </summary>
public class MonstersInfoWndComponent : MonoBehaviour
{
    public UIGrid gridMonstersList;

    public GameObject goSingleMonsterTemplate;

    public GameObject goEnergyInfo;

    public GameObject goNoMonsterView;

    public UILabel LblEnergyCur;

    public UILabel LblEnergyMax;

    public UILabel LblEnergyHint;

    /// <summary>
    /// Adds a row cloned from the hidden template. The row is named state + sort key, so a grid
    /// that sorts by name puts the state groups in order and, inside a group, the smaller key first.
    /// </summary>
    public SingleMonster AddSingleMonster(ulong sortKey, string state)
    {
        GameObject go = NGUITools.AddChild(gridMonstersList.gameObject, goSingleMonsterTemplate);
        go.name = state + sortKey.ToString();
        go.SetActive(true);
        Reposition();
        return go.GetComponent<SingleMonster>();
    }

    public void Reposition()
    {
        gridMonstersList.Reposition();
    }
}
