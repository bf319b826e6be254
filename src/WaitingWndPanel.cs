/*
 * Animates the wait overlay. From Start, a self-restarting coroutine appends a dot to the
 * "Waiting" label every fWait seconds and resets the text after the fourth dot. Open starts a
 * second coroutine that reads the waiting data, spawns that pet's model under RolePosition, and
 * loops its animation. It also shows the race sprite, up to five rank stars and a localized tip.
 * The spawned pet is kept in tempPet so that WaitingWnd can release it on close.
 */
using UnityEngine;
using System.Collections;

public class WaitingWndPanel : MonoBehaviour
{
    public GameObject target;
    public Transform RolePosition;
    public GameObject choseStar_Button;
    public GameObject StarSpr;
    public UISprite RaceSpr;
    public UILabel Tips;
    private int nPointCount = 0;
    public Pet tempPet = null;
    private const float fSpecialStart = 0.0f;
    public float fWait = 0.5f;

    void Start()
    {
        StartCoroutine(SetWaitingPoint());
    }

    void Destroy()
    {
        if (tempPet != null )
        {
            tempPet.Release();
            tempPet = null;
        }
    }
    public IEnumerator SetWaitingPoint()
    {
        // fWait is read anew on every tick, so a delay changed by WaitingWnd applies from the next
        // dot.
        yield return new WaitForSeconds(fWait);
        transform.Find("Root/Waiting").GetComponent<UILabel>().text = transform.Find("Root/Waiting").GetComponent<UILabel>().text + ".";
        nPointCount++;
        // After the fourth dot the count passes 3, and the label is reset to the localized base
        // text.
        if (nPointCount > 3)
        {
            transform.Find("Root/Waiting").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("TipsLocal", 71);
            nPointCount = 0;
        }

        // Loops by starting a fresh coroutine each tick rather than looping in place.
        StartCoroutine(SetWaitingPoint());
    }

    public void Open(bool bSpecial = false)
    {
        StartCoroutine(SetWaitingRole(bSpecial));
    }

    public IEnumerator SetWaitingRole(bool bSpecial = false)
    {

        if (bSpecial)
        {
            yield return new WaitForSeconds(fWait);
        }
        // No waiting data means nothing is shown; Root stays as it was.
        DBWaitingData data = DBManager.GetDBWaiting().GetWaitingInfo();
        if (data == null)
        {
            yield break;
        }
        transform.Find("Root").gameObject.SetActive(true);
        //获取创建Pet实例
        tempPet = new Pet(data.nPetID, 0);
        tempPet.CreateInstance(GlobalSetting.Layer.NONE);

        // If the model failed to load, Root is already active but shows no pet.
        if (tempPet.m_ObjInstance == null)
        {
            yield break;
        }
        target = tempPet.m_ObjInstance;
        target.transform.parent = RolePosition;
        target.transform.localScale = new Vector3(150, 150, 150);
        target.transform.localPosition = new Vector3(0, -20, -150);
        target.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
        Transform[] parentTrans = target.GetComponentsInChildren<Transform>();
        foreach (Transform objTrans in parentTrans)
        {
            // Moves every transform of the model onto layer 8.
            objTrans.gameObject.layer = 8;
        }
        tempPet.RendererComp.MoveToTransparentQueue();
        target.GetComponent<Animation>().Play(data.sAnimationName);

        target.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        //等级或稀有度
        RaceSpr.spriteName = "Race" + tempPet.DBData.Race.ToString();
        UISprite[] childSpr = StarSpr.GetComponentsInChildren<UISprite>();
        foreach (UISprite tempSpr in childSpr)
        {
            tempSpr.enabled = false;
        }
        // Stars shown are capped at five, e.g. rank 7 lights 5; StarSpr needs at least that many
        // child sprites.
        int rank = (tempPet.DBData.Rank >= 5) ? 5 : tempPet.DBData.Rank;
        for (int i = 0; i < rank; i++)
        {
            childSpr[i].enabled = true;
        }

        // Shifts the star row left by 12.5 per rank above one, e.g. rank 3 gives x = -25.
        StarSpr.transform.localPosition = new Vector3(-12.5f*(tempPet.DBData.Rank - 1), -95.0f, 0.0f);
        //提示语
        string sTips = GameApp.GetLocalization().GetText("Waittips", data.nTipsID);
        
        Tips.text =  sTips;
    }
}
