/*
 * Shows one star-cost reward card and switches its look between three claim states. init stores
 * the reward data, loads the card picture named by the pet's Card field and shows the star cost,
 * then passes the state to SetUnlock. SetUnlock sets the sprites, shader, labels and unLock flag,
 * and decides whether the Change button's collider takes clicks.
 */
using UnityEngine;

/// <summary>
/// 回娃集换式卡片。
/// </summary>
public class CardReward : MonoBehaviour
{
	public UITexture cardTexture;
	public UILabel comsumStar;
	public UILabel haveComsum;
	public UISprite isLock;
	public UISprite StarPic;
	public UISprite bakPic;
	public UISprite Change;
	public UISprite shade;
	public GameObject ItemAtltes;
	public StarRewardData rewardData;
	/// <summary>
	/// True after SetUnlock with state 1 or 2, false after state 0; any other state value leaves it
	/// as it was.
	/// </summary>
	public bool unLock;
	public Shader GreyShader;
	public Shader ColorShader;
    private UISprite _bgSprite;

	public void init(StarRewardData data, int ComSumState)
	{
		rewardData = data;
		_bgSprite = transform.Find("BG").GetComponent<UISprite>();

		// If no texture is found under that path, the texture already on cardTexture stays.
		Texture2D custom = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + DBManager.GetDBPet().GetPetData(data.CardID).Card) as Texture2D;
		if (custom != null)
		{
			cardTexture.mainTexture = custom;
		}
		comsumStar.text = data.StarCost.ToString();
		cardTexture.shader = ColorShader;

        // SetUnlock never changes isLock.enabled, so the lock sprite stays hidden for any state
        // other than 1 given here.
        if (ComSumState != 1)
        {
			isLock.enabled = false;
        }

		SetUnlock(ComSumState);
	}

	//设置奖励是否解锁 ComSumState 0 不满足,1 满足,2 已经领取过;
	public void SetUnlock(int ComSumState)
	{
		//ICON 显示选中类型
		if (ComSumState == 0)
		{
			NGUITools.SetActive(bakPic.gameObject, true);
            _bgSprite.spriteName = "gongyongdiban";
            bakPic.spriteName = "kapaikong(9)";
            isLock.spriteName = "kapaikong(9)";
			StarPic.spriteName = "icon_star03";

            // The text key is 40061 plus the state, so state 0 reads key 40061 and state 2 reads
            // 40063.
            haveComsum.text = GameApp.GetLocalization().GetText("UILocal", 40061 + ComSumState);

            unLock = false;

			comsumStar.enabled = true;
			StarPic.enabled = true;
			haveComsum.enabled = false;
			cardTexture.shader = GreyShader;

            // Only state 1 enables the Change collider, so the card takes clicks only when its
            // stars are met and it is not yet claimed.
            BoxCollider box = Change.GetComponent<BoxCollider>();
            if (null != box) box.enabled = false;
		}
		if (ComSumState == 1)
		{
            _bgSprite.spriteName = "xuanzhongdiban";
			bakPic.spriteName = "kapaikong(9)";
            isLock.spriteName = "lanseanniu";
			StarPic.spriteName = "icon_star01";

            haveComsum.text = GameApp.GetLocalization().GetText("UILocal", 40061 + ComSumState);
            unLock = true;

			comsumStar.enabled = true;
			StarPic.enabled = true;
			haveComsum.enabled = false;
            cardTexture.shader = ColorShader;

            BoxCollider box = Change.GetComponent<BoxCollider>();
            if (null != box) box.enabled = true;

            NGUITools.SetActive(bakPic.gameObject, false);
		}
		if (ComSumState == 2)
		{
			NGUITools.SetActive(bakPic.gameObject, true);
            _bgSprite.spriteName = "xuanzhongdiban";
            bakPic.spriteName = "kapaikong(9)";
            isLock.spriteName = "kapaikong(9)";
            StarPic.spriteName = "icon_star01";

            haveComsum.text = GameApp.GetLocalization().GetText("UILocal", 40061 + ComSumState);
            unLock = true;

            // A claimed card hides the star cost and shows the haveComsum label instead.
            comsumStar.enabled = false;
            StarPic.enabled = false;
            haveComsum.enabled = true;
			cardTexture.shader = ColorShader;

            BoxCollider box = Change.GetComponent<BoxCollider>();
            if (null != box) box.enabled = false;
		}
	}
	
	
}
