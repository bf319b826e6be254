using UnityEngine;

/// <summary>
/// Card slot of the team screen (prefab ZuDuiSingle): the card's model, name, stars, level and
/// race backing. It shows either an owned card (getPet) or a table card (GetPetByDBID); the team
/// panel also uses it to pick the captain (OnClickLender, ChoseComfirm).
/// </summary>
public class ZuDuiGetPet : MonoBehaviour
{
    public delegate void GetPetDelegete(ulong ID);
    public delegate void GetDBPetDelegete(int ID);
    public delegate void LenderDelegete(ulong ID, ZuDuiGetPet ZuDuiGo);
    public event GetPetDelegete OnClickPet;
    public event GetPetDelegete OnClickPreview;
    public event GetDBPetDelegete DBOnClickPreview;
    public event LenderDelegete OnClickLender;
    public GameObject choseStar_Button;
    public GameObject StarSpr;
    public UILabel StarName;
    public ulong ActiveID;
    public int DBActiveID;
    public GameObject ClickObj;
    public GameObject target;
    public Transform RenwuPosition;
    public UISprite[] dibanSpr = new UISprite[2];
    //等级
    public GameObject LvObject;
    public UILabel LV;
    //背景
    public UISprite bakLong;
    //花纹
    public GameObject HuaWen;
    //队长标志
    public GameObject LenderSpr;
    public float modleTall = 200;
    public Pet IndexPet;
    private float x;
    private bool canDrag;
    private bool forbitDrag;
    private bool showIdle;
    private string[] clickAnimNames = new string[4] { "Buff", "MagATK", "PhyATK", "Victory" };

    void Awake()
    {
        // Clicking the model plays a random action.
        OnClickPet += test;
    }

    void test(ulong id)
    {
        // A new action only starts from Idle, so repeated clicks do not cut off an action.
        if (target != null && target.GetComponent<Animation>().IsPlaying("Idle"))
        {
            string TempAni = clickAnimNames[UnityEngine.Random.Range(0, 4)];
            if (!target.GetComponent<Animation>().GetClip(TempAni))
            {
                return;
            }
            target.GetComponent<Animation>().CrossFade(TempAni);
            target.GetComponent<Animation>().CrossFadeQueued("Idle");
            showIdle = true;
        }
    }

    /// <summary>
    /// 播放Buff动作
    /// </summary>
    public void PlayBuff(string TempAni)
    {
        if (target.GetComponent<Animation>().IsPlaying("Idle"))
        {
            if (!target.GetComponent<Animation>().GetClip(TempAni))
            {
                return;
            }
            target.GetComponent<Animation>().CrossFade(TempAni);
            target.GetComponent<Animation>().CrossFadeQueued("Idle");
            showIdle = true;
        }
    }

    /// <summary>
    /// Shows an owned card by its unique ID. ShowType 1 is an entry of the team line-up, where
    /// several slots load together, so the model starts without a random action.
    /// </summary>
    public void getPet(ulong ID, int ShowType = 0)
    {
        // Release the previous pet before loading another one, so only one model is present.
        if (IndexPet != null)
        {
            IndexPet.Release();
        }
        ActiveID = ID;
        DBActiveID = 0;

        Pet pet = CardData.Instance().GetCardByUniqueID(ID);
        LV.text = pet.Level.ToString() + "/" + pet.PropertyValue.MaxLevel.ToString();
        pet.CreateInstance(GlobalSetting.Layer.NONE);
        IndexPet = pet;
        SetModel(pet);
        UIEventListener.Get(choseStar_Button).onClick = ActivePreview;
        if (ShowType == 0)
        {
            test(ID);
        }
    }

    /// <summary>
    /// Shows a card from the card table. The backing is scaled to backWidth x backHeight and the
    /// model to modleHeight.
    /// </summary>
    public void GetPetByDBID(int DBID, float backWidth, float backHeight, float modleHeight)
    {
        if (IndexPet != null)
        {
            IndexPet.Release();
        }
        ActiveID = 0;
        DBActiveID = DBID;
        modleTall = modleHeight;
        bakLong.transform.localScale = new Vector3(backWidth, backHeight, 1);

        Pet pet = new Pet(DBID, 0);
        LV.text = "1";
        pet.CreateInstance(GlobalSetting.Layer.NONE);
        IndexPet = pet;
        SetModel(pet);
        UIEventListener.Get(choseStar_Button).onClick = DBActivePreview;
    }

    void SetModel(Pet pet)
    {
        target = pet.m_ObjInstance;
        StarName.text = GameApp.GetLocalization().GetText("CardNameLocal", pet.DBData.NameID);
        SetStar(pet.DBData.Rank);
        SetDiBan(pet.DBData.Race, pet.DBData.Rank);
        // Without a model there is nothing to place.
        if (target == null)
            return;
        target.transform.parent = RenwuPosition;
        target.transform.localScale = new Vector3(modleTall, modleTall, modleTall);
        target.transform.localPosition = new Vector3(0, 0, -130);
        target.transform.localEulerAngles = new Vector3(0, 180, 0);
        // Every child is moved to the UI layer so the UI camera renders the whole model.
        Transform[] childTransforms = target.GetComponentsInChildren<Transform>();
        foreach (Transform o in childTransforms)
            o.gameObject.layer = (int)GlobalSetting.Layer.UILayer;

        UIEventListener.Get(ClickObj).onClick = ActiveOBj;
        UIEventListener.Get(ClickObj).onPress = isActiveDrag;
    }

    /// <summary>
    /// The model can no longer be turned by dragging.
    /// </summary>
    public void SetforbitDrag()
    {
        forbitDrag = true;
        canDrag = false;
    }

    public void SetHuaWenHide()
    {
        HuaWen.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the captain mark.
    /// </summary>
    public void ChoseComfirm(bool isChose)
    {
        LenderSpr.SetActive(isChose);
    }

    private void SetStar(int NumID)
    {
        // At most five star sprites are lit.
        if (NumID > 5)
            NumID = 5;
        UISprite[] star_Arr = StarSpr.GetComponentsInChildren<UISprite>();
        foreach (var o in star_Arr)
        {
            o.enabled = false;
        }
        for (int i = 0; i < NumID && i < star_Arr.Length; i++)
        {
            star_Arr[i].enabled = true;
        }
        // Centers the lit stars: 12.5 per star beyond the first.
        StarSpr.transform.localPosition = new Vector3(-12.5f * (NumID - 1), StarSpr.transform.localPosition.y, StarSpr.transform.localPosition.z);
    }

    private void SetDiBan(int Race, int Rank)
    {
        string tempStr = GameApp.GetLocalization().GetText("UILocal", 1004 + Race);
        if (Rank == 1)
        {
            tempStr += "1";
        }
        else
        {
            tempStr += (Rank - 1).ToString();
        }
        dibanSpr[0].spriteName = tempStr;
        dibanSpr[1].spriteName = tempStr;
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        // Rotation runs only while the model is pressed and the mouse moves more than 1 axis unit
        // per frame, at 390 degrees per second.
        x = Input.GetAxis("Mouse X");
        if (canDrag)
        {
            if (x < -1)
            {
                target.transform.RotateAround(target.transform.position, this.transform.up, Time.deltaTime * 390);
            }
            if (x > 1)
            {
                target.transform.RotateAround(target.transform.position, this.transform.up, Time.deltaTime * -390);
            }
        }
        // Once nothing is playing, Idle is restarted a single time.
        if (showIdle && !target.GetComponent<Animation>().isPlaying && target.GetComponent<Animation>().GetClip("Idle"))
        {
            target.GetComponent<Animation>().Play("Idle");
            showIdle = false;
        }
    }

    void ActiveOBj(GameObject go)
    {
        if (target == null)
        {
            return;
        }
        if (OnClickLender != null)
        {
            OnClickLender(ActiveID, this);
        }
        if (OnClickPet != null)
        {
            OnClickPet(ActiveID);
        }
    }

    void ActivePreview(GameObject go)
    {
        if (OnClickPreview != null && target != null)
        {
            OnClickPreview(ActiveID);
        }
    }

    void DBActivePreview(GameObject go)
    {
        if (DBOnClickPreview != null && target != null)
        {
            DBOnClickPreview(DBActiveID);
        }
    }

    private void isActiveDrag(GameObject go, bool isActive)
    {
        canDrag = isActive && !forbitDrag;
    }
}
