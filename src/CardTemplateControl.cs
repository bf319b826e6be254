/*
 * Displays one pet card in NGUI. An overload of CardInit picks the card texture, falling back to a
 * default image when the lookup returns null, and sets the level label, degree badge and quality
 * frame. Later calls add selection markers, a grey shader or preview values. Once SetDisAppearObj
 * has supplied a reference point, Update hides the card and drops its texture whenever the card
 * moves farther than a set distance from that point. It reloads and shows the card when it comes
 * back, and can enlarge and shift the art near the point. The enabled flags of Card and CardHigh
 * double as the shown-or-hidden state that Update switches on.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class CardTemplateControl : MonoBehaviour {
	public ulong CardId;

	public Pet myPet;

	public UILabel lV;

	public UISprite SelectSpr;

	public UISprite selectCardBack;

	public UITexture Card;

	public UITextureWithEffect CardHigh;

	/// <summary>
	/// Reference object set by SetDisAppearObj; while it is null Update returns at once and
	/// setState activates the selection sprite itself.
	/// </summary>
	private Transform DisappearObj;

	/// <summary>
	/// Card art for the Pet overload; OnDestroy clears it and Update reloads it while it is null,
	/// which is how deferred cards get their art.
	/// </summary>
	private Texture2D tex2d;

	private Texture2D tex2dGloss;

	private Shader alreadySharde;

	public UISprite JingJieUpon;

	public UISprite bigBack;

	public bool isDisappearLine;

	/// <summary>
	/// Set by SetShader; stops Update's lazy load from moving a flash card back onto CardHigh, so
	/// the shader set on Card stays visible.
	/// </summary>
	private bool isGrey;

	private bool Canlager;

	/// <summary>
	/// Scale given to the Pet overload of CardInit; Update multiplies it for the enlarge effect and
	/// restores it outside that range.
	/// </summary>
	private Vector3 startScale;

	private float HideDis;

	private float LagerScale;

	/// <summary>
	/// Fixed point captured once by SetDisAppearObj; Update measures the card's distance from it
	/// every frame.
	/// </summary>
	private Vector3 TempDisAppearPos;

	/// <summary>
	/// Pet overload. With CanBeHide true no texture is loaded here, only the level text, badge and
	/// frame name, and Update loads the art later once the card is within HideDis. CardFlash == 1
	/// selects the glossed CardHigh widget instead of the plain Card.
	/// </summary>
	public void CardInit(bool DragAblePanel, bool ShowLv, float SetScale, Pet pet, bool CanBeHide = false)
	{
		this.myPet = pet;
		this.CardId = pet.m_NetObjectID;
		base.transform.localScale = new Vector3(SetScale, SetScale, SetScale);
		this.startScale = new Vector3(SetScale, SetScale, SetScale);
		base.gameObject.GetComponent<UIDragPanelContents>().enabled = DragAblePanel;
		if (pet.DBData != null && !CanBeHide)
		{
			// A missing resource yields null, so the fixed default card image is used instead.
			this.tex2d = (GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + this.myPet.DBData.Card) as Texture2D);
			if (this.tex2d == null)
			{
				this.tex2d = (GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/JinGuangJieDi") as Texture2D);
			}
			if (pet.DBData.CardFlash == 1)
			{
				// Only one of Card and CardHigh is active; Update later tests whichever one
				// matches CardFlash.
				this.Card.gameObject.SetActive(false);
				this.CardHigh.gameObject.SetActive(true);
				this.CardHigh.enabled = true;
				this.CardHigh.mainTexture = this.tex2d;
				this.tex2dGloss = (GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardGloss/Race3") as Texture2D);
				this.CardHigh.glossTexture = this.tex2dGloss;
			}
			else
			{
				this.tex2dGloss = null;
				this.CardHigh.mainTexture = null;
				this.CardHigh.gameObject.SetActive(false);
				this.Card.gameObject.SetActive(true);
				this.Card.enabled = true;
				this.Card.mainTexture = this.tex2d;
			}
			if (ShowLv)
			{
				this.lV.gameObject.SetActive(ShowLv);
				this.lV.text = this.myPet.Level.ToString();
			}
			// The badge shows only for a degree above zero, with sprite name "+" plus the degree,
			// e.g. degree 3 gives "+3". Elsewhere it is disabled rather than deactivated, because
			// Update reads JingJieUpon.enabled to decide whether to bring it back.
			if (CardDegreeData.Instance().GetCardZhuanJingDegree((uint)this.myPet.DBData.ID) > 0 && this.JingJieUpon != null)
			{
				this.JingJieUpon.gameObject.SetActive(true);
				this.JingJieUpon.enabled = true;
				this.JingJieUpon.spriteName = "+" + CardDegreeData.Instance().GetCardZhuanJingDegree((uint)this.myPet.DBData.ID).ToString();
				this.JingJieUpon.MakePixelPerfect();
			}
			else if (this.JingJieUpon != null)
			{
				this.JingJieUpon.enabled = false;
			}
			if (this.bigBack != null)
			{
				this.bigBack.gameObject.SetActive(true);
				// Frame sprite name is built from the break-through count, e.g. 2 gives "pinzhi2".
				this.bigBack.spriteName = "pinzhi" + this.myPet.BreakThroughNum.ToString();
			}
		}
		else
		{
			// Deferred path: the label's active state is left as it is, and the textures come from
			// Update.
			if (ShowLv)
			{
				this.lV.text = this.myPet.Level.ToString();
			}
			if (CardDegreeData.Instance().GetCardZhuanJingDegree((uint)this.myPet.DBData.ID) > 0 && this.JingJieUpon != null)
			{
				this.JingJieUpon.enabled = true;
				this.JingJieUpon.spriteName = "+" + CardDegreeData.Instance().GetCardZhuanJingDegree((uint)this.myPet.DBData.ID).ToString();
				this.JingJieUpon.MakePixelPerfect();
			}
			else if (this.JingJieUpon != null)
			{
				this.JingJieUpon.enabled = false;
			}
			if (this.bigBack != null)
			{
				this.bigBack.spriteName = "pinzhi" + this.myPet.BreakThroughNum.ToString();
			}
		}
	}

	/// <summary>
	/// Replay overload: the art comes from the pet database by DBID and always goes on the plain
	/// Card widget. myPet, CardId and startScale are not touched here.
	/// </summary>
	public void CardInit(bool DragAblePanel, bool ShowLv, float SetScale, ReplayInitPetInfo info)
	{
		base.transform.localScale = new Vector3(SetScale, SetScale, SetScale);
		base.gameObject.GetComponent<UIDragPanelContents>().enabled = DragAblePanel;
		this.lV.text = info.Level.ToString();
		this.lV.enabled = ShowLv;
		this.lV.gameObject.SetActive(ShowLv);
		string imageResInSetting = DBManager.GetDBPet().GetPetData((int)info.DBID).Card;
		Texture2D tex2D = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + imageResInSetting) as Texture2D;
		if (tex2D == null)
		{
			tex2D = (GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/JinGuangJieDi") as Texture2D);
		}
		this.Card.enabled = true;
		this.Card.mainTexture = tex2D;
	}

	/// <summary>
	/// Loads art from a path under the Card folder without any pet; the fallback image matches the
	/// other overloads.
	/// </summary>
	public void CardInit(string cardPath, bool DragAblePanel, bool ShowLv, float SetScale)
	{
		base.transform.localScale = new Vector3(SetScale, SetScale, SetScale);
		base.gameObject.GetComponent<UIDragPanelContents>().enabled = DragAblePanel;
		this.lV.gameObject.SetActive(ShowLv);
		this.lV.enabled = ShowLv;
		Texture2D tex2D = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + cardPath) as Texture2D;
		if (tex2D == null)
		{
			tex2D = (GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/JinGuangJieDi") as Texture2D);
		}
		this.Card.enabled = true;
		this.Card.mainTexture = tex2D;
	}

	/// <summary>
	/// Like the path overload but reads from the SpecialCard folder; the fallback still comes from
	/// the regular Card folder.
	/// </summary>
	public void SpecialCardInit(string cardPath, bool DragAblePanel, bool ShowLv, float SetScale)
	{
		base.transform.localScale = new Vector3(SetScale, SetScale, SetScale);
		base.gameObject.GetComponent<UIDragPanelContents>().enabled = DragAblePanel;
		this.lV.gameObject.SetActive(ShowLv);
		this.lV.enabled = ShowLv;
		Texture2D tex2D = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/SpecialCard/" + cardPath) as Texture2D;
		if (tex2D == null)
		{
			tex2D = (GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/JinGuangJieDi") as Texture2D);
		}
		this.Card.enabled = true;
		this.Card.mainTexture = tex2D;
	}

	/// <summary>
	/// The shader is set only on Card, so a flash card is first switched from CardHigh to Card;
	/// isGrey then keeps Update from switching it back.
	/// </summary>
	public void SetShader(Shader SetShaders)
	{
		this.isGrey = true;
		if (this.myPet != null && this.myPet.DBData.CardFlash == 1)
		{
			this.Card.gameObject.SetActive(true);
			this.CardHigh.gameObject.SetActive(false);
			this.Card.enabled = true;
			if (this.tex2d != null)
			{
				this.Card.mainTexture = this.tex2d;
			}
		}
		this.Card.shader = SetShaders;
	}

	/// <summary>
	/// States 2, 5 and 6 change selectCardBack, the others SelectSpr; values outside 0–6 only reset
	/// the selection sprite's scale.
	/// </summary>
	public void setState(int state)
	{
		// With a reference object present, Update controls this sprite's active state, so it is
		// not forced on here.
		if (this.DisappearObj == null)
		{
			this.SelectSpr.gameObject.SetActive(true);
		}
		// Reset on every call so that state 4's smaller scale does not carry into later states.
		this.SelectSpr.transform.localScale = new Vector3(43f, 43f, 1f);
		switch (state)
		{
		case 0:
			this.SelectSpr.spriteName = "duizhan";
			this.SelectSpr.enabled = false;
			break;
		case 1:
			this.SelectSpr.enabled = true;
			this.SelectSpr.spriteName = "xuanzhong";
			break;
		case 2:
			this.selectCardBack.spriteName = "YiShangZhen";
			this.selectCardBack.gameObject.SetActive(true);
			this.selectCardBack.enabled = true;
			break;
		case 3:
			this.SelectSpr.enabled = true;
			this.SelectSpr.spriteName = "duizhang";
			// This position is not reset by any other state.
			this.SelectSpr.transform.localPosition = new Vector3(47f, 68f, -5f);
			break;
		case 4:
			this.SelectSpr.enabled = true;
			this.SelectSpr.spriteName = "anniuhong";
			this.SelectSpr.transform.localScale = new Vector3(30f, 30f, 1f);
			break;
		case 5:
			this.selectCardBack.gameObject.SetActive(true);
			this.selectCardBack.enabled = false;
			break;
		case 6:
			this.selectCardBack.spriteName = "YiZhenWang";
			this.selectCardBack.gameObject.SetActive(true);
			this.selectCardBack.enabled = true;
			break;
		}
	}

	public void SetHeadStarFadeIn(bool isOpen)
	{
	}

	public void NiuDanRaceEffectOpen(bool PlaySound = true)
	{
	}

	public void TempBigger(float bigger)
	{
		// Tweens to an absolute scale over 0.2 s; z always goes to 1, whatever startScale was.
		TweenScale.Begin(base.gameObject, 0.2f, new Vector3(bigger, bigger, 1f));
	}

	public void setColliderScale(Vector3 Scale)
	{
		base.gameObject.GetComponent<BoxCollider>().size = new Vector3(Scale.x, Scale.y, Scale.z);
	}

	/// <summary>
	/// The reference point copies the card's current position except on one axis. With the card at
	/// (5,1,0) and the object at (2,7,0), isDisappearLine gives (2,1,0), otherwise (5,7,0).
	/// isDisappearLine must be set before this call, and later movement of DisAppearObj is ignored.
	/// </summary>
	public void SetDisAppearObj(Transform DisAppearObj, float hideDist, bool Canlarge = false, float lagerNum = 0.4f)
	{
		if (this.isDisappearLine)
		{
			this.TempDisAppearPos = new Vector3(DisAppearObj.transform.position.x, base.transform.position.y, base.transform.position.z);
		}
		else
		{
			this.TempDisAppearPos = new Vector3(base.transform.position.x, DisAppearObj.transform.position.y, base.transform.position.z);
		}
		this.DisappearObj = DisAppearObj;
		this.Canlager = Canlarge;
		this.HideDis = hideDist;
		this.LagerScale = lagerNum;
	}

	/// <summary>
	/// Drops the texture and atlas references held by the widgets.
	/// </summary>
	private void OnDestroy()
	{
		this.isGrey = false;
		this.isDisappearLine = false;
		this.Card.mainTexture = null;
		this.tex2d = null;
		this.SelectSpr.atlas = null;
		if (this.selectCardBack != null)
		{
			this.selectCardBack.atlas = null;
			this.selectCardBack = null;
		}
		this.tex2dGloss = null;
	}

	/// <summary>
	/// Runs only after SetDisAppearObj. Beyond HideDis the active widget is disabled, its texture
	/// released and the overlays hidden; within range they come back. The enabled checks make each
	/// switch happen once per crossing, not every frame.
	/// </summary>
	private void Update()
	{
		if (this.DisappearObj == null)
		{
			return;
		}
		if (Vector3.Distance(this.TempDisAppearPos, base.transform.position) > this.HideDis)
		{
			if (this.myPet != null)
			{
				if (this.myPet.DBData.CardFlash == 1)
				{
					if (this.CardHigh.enabled)
					{
						this.CardHigh.enabled = false;
						this.CardHigh.mainTexture = null;
						this.lV.gameObject.SetActive(false);
						this.SelectSpr.gameObject.SetActive(false);
						// JingJieUpon's object is deactivated but its enabled flag is kept for the
						// restore branch.
						this.selectCardBack.gameObject.SetActive(false);
						this.JingJieUpon.gameObject.SetActive(false);
						if (this.bigBack != null)
						{
							this.bigBack.gameObject.SetActive(false);
						}
					}
				}
				else if (this.Card.enabled)
				{
					this.Card.enabled = false;
					this.Card.mainTexture = null;
					this.lV.gameObject.SetActive(false);
					this.SelectSpr.gameObject.SetActive(false);
					this.selectCardBack.gameObject.SetActive(false);
					this.JingJieUpon.gameObject.SetActive(false);
					if (this.bigBack != null)
					{
						this.bigBack.gameObject.SetActive(false);
					}
				}
			}
		}
		else
		{
			if (this.myPet != null)
			{
				if (this.myPet.DBData.CardFlash == 1)
				{
					if (!this.CardHigh.enabled)
					{
						this.CardHigh.enabled = true;
						this.lV.gameObject.SetActive(true);
						this.SelectSpr.gameObject.SetActive(true);
						this.selectCardBack.gameObject.SetActive(true);
						if (this.tex2d != null)
						{
							this.CardHigh.mainTexture = this.tex2d;
						}
						// The badge's enabled flag is untouched by hiding, so it records whether
						// the badge should reappear.
						if (this.JingJieUpon.enabled)
						{
							this.JingJieUpon.gameObject.SetActive(true);
						}
						if (this.bigBack != null)
						{
							this.bigBack.gameObject.SetActive(true);
						}
					}
				}
				else if (!this.Card.enabled)
				{
					this.Card.enabled = true;
					this.lV.gameObject.SetActive(true);
					this.SelectSpr.gameObject.SetActive(true);
					this.selectCardBack.gameObject.SetActive(true);
					if (this.tex2d != null)
					{
						this.Card.mainTexture = this.tex2d;
					}
					if (this.JingJieUpon.enabled)
					{
						this.JingJieUpon.gameObject.SetActive(true);
					}
					if (this.bigBack != null)
					{
						this.bigBack.gameObject.SetActive(true);
					}
				}
			}
			// Lazy load for cards built with CanBeHide or whose art was cleared; it repeats each
			// in-range frame until a texture is stored.
			if (this.tex2d == null && this.myPet != null && this.myPet.DBData != null)
			{
				this.tex2d = (GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + this.myPet.DBData.Card) as Texture2D);
				if (this.tex2d == null)
				{
					this.tex2d = (GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/JinGuangJieDi") as Texture2D);
				}
				// A grey card stays on the plain Card even when it is a flash card.
				if (this.myPet.DBData.CardFlash == 1 && !this.isGrey)
				{
					this.Card.gameObject.SetActive(false);
					this.CardHigh.gameObject.SetActive(true);
					this.CardHigh.mainTexture = this.tex2d;
					this.tex2dGloss = (GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardGloss/Race3") as Texture2D);
					this.CardHigh.glossTexture = this.tex2dGloss;
				}
				else
				{
					this.Card.enabled = true;
					this.Card.mainTexture = this.tex2d;
				}
				if (this.bigBack != null)
				{
					this.bigBack.gameObject.SetActive(true);
				}
			}
		}
		// The enlarge and offset effect runs only when Canlarge was passed to SetDisAppearObj.
		if (!this.Canlager)
		{
			return;
		}
		// While the card is more than 0.05 and less than 2.05 × LagerScale above the point, the
		// art shifts up 152 local units per unit of height. For example 0.1 above gives 15.2, and
		// with the default 0.4 the window is 0.05–0.82.
		if (base.transform.position.y - this.TempDisAppearPos.y > 0.05f && base.transform.position.y - this.TempDisAppearPos.y < this.LagerScale * 2.05f)
		{
			this.Card.transform.localPosition = new Vector3(0f, (base.transform.position.y - this.TempDisAppearPos.y) * 152f, 0f);
			this.CardHigh.transform.localPosition = new Vector3(0f, (base.transform.position.y - this.TempDisAppearPos.y) * 152f, 0f);
			this.bigBack.transform.localPosition = new Vector3(0f, (base.transform.position.y - this.TempDisAppearPos.y) * 152f + 2f, -5f);
			if (this.JingJieUpon.enabled)
			{
				this.JingJieUpon.transform.localPosition = new Vector3(-18f, 47f + (base.transform.position.y - this.TempDisAppearPos.y) * 152f - 2f, -5f);
			}
		}
		else
		{
			// Outside that window the widgets return to their rest positions; the comparisons skip
			// rewriting transforms that are already there.
			if (this.Card.transform.localPosition != Vector3.zero)
			{
				this.Card.transform.localPosition = Vector3.zero;
			}
			if (this.CardHigh.transform.localPosition != Vector3.zero)
			{
				this.CardHigh.transform.localPosition = Vector3.zero;
			}
			if (this.bigBack.transform.localPosition != new Vector3(0f, 0f, -5f))
			{
				this.bigBack.transform.localPosition = new Vector3(0f, 0f, -5f);
			}
			if (this.JingJieUpon.enabled && this.JingJieUpon.transform.localPosition != new Vector3(-18f, 47f, -5f))
			{
				this.JingJieUpon.transform.localPosition = new Vector3(-18f, 47f, -5f);
			}
		}
		// The factor falls linearly from 1.39 at the point to 0.89 at LagerScale. With LagerScale
		// 0.4 and distance 0.2 it is 1.39 − 0.5 × 0.5 = 1.14; z keeps startScale.z.
		if (Vector3.Distance(this.TempDisAppearPos, base.transform.position) <= this.LagerScale)
		{
			float scaleFactor = 1.39f - 0.5f * (Vector3.Distance(this.TempDisAppearPos, base.transform.position) / this.LagerScale);
			base.transform.localScale = new Vector3(this.startScale.x * scaleFactor, this.startScale.y * scaleFactor, this.startScale.z);
			return;
		}
		// Beyond LagerScale the original scale is restored only while one of the card widgets is
		// shown.
		if (this.Card.enabled)
		{
			base.transform.localScale = this.startScale;
		}
		if (this.CardHigh.enabled)
		{
			base.transform.localScale = this.startScale;
		}
	}

	public void SetNoJingJie()
	{
		this.JingJieUpon.gameObject.SetActive(false);
		this.JingJieUpon.enabled = false;
	}

	/// <summary>
	/// Does nothing for a degree of zero or when IsDegree is not 1; unlike CardInit it does not
	/// call MakePixelPerfect.
	/// </summary>
	public void SetJingJie(uint JingJieID)
	{
		if (CardDegreeData.Instance().GetCardZhuanJingDegree(JingJieID) == 0)
		{
			return;
		}
		if (this.myPet.DBData.IsDegree == 1)
		{
			this.JingJieUpon.gameObject.SetActive(true);
			this.JingJieUpon.enabled = true;
			this.JingJieUpon.spriteName = "+" + CardDegreeData.Instance().GetCardZhuanJingDegree(JingJieID);
		}
	}

	/// <summary>
	/// Shows any given value on the badge without consulting CardDegreeData.
	/// </summary>
	public void SetJingJieFakeLevel(uint FakeLevel)
	{
		if (this.myPet.DBData.IsDegree == 1)
		{
			this.JingJieUpon.gameObject.SetActive(true);
			this.JingJieUpon.enabled = true;
			this.JingJieUpon.spriteName = "+" + FakeLevel.ToString();
		}
	}

	/// <summary>
	/// Overrides the frame only, e.g. 3 gives "pinzhi3".
	/// </summary>
	public void SetFakeTuPo(int FakeTuPo)
	{
		this.bigBack.spriteName = "pinzhi" + FakeTuPo.ToString();
	}
}
