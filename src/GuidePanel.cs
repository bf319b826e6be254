/*
 * Holds inspector-assigned references for the guide mask: four edge pieces around the hole, text
 * and name backgrounds and labels, two model positions, and the guide buttons.
 */
using UnityEngine;

//遮罩用的引导挖空面板
public class GuidePanel : MonoBehaviour {
	
	public Transform top;
	public Transform bottom;
	public Transform left;
	public Transform right;	
	
	public Transform NameBackTrans;
	
	public Transform TextBack;
	public Transform TextBack1;
	
	public UILabel TextLabel;
	public UILabel TextLabel1;
	public UILabel NameText1;
	public UILabel NameText2;
	
	public Transform ModlePosition1;
	public Transform ModlePosition2;
	
	public GameObject Diban;
	
	public GameObject GuideCollider;
	public GameObject GuideExploreReplaceButton;
	public GameObject touchScreenCloseText;
	
	public GameObject goOnButton;
}
