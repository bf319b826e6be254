/*
 * HelperInfoRecord holds the data for one helper-list row. HelperItem fills it through one of two
 * Init overloads, one from a box-helper record and one from explicit monster-attacker values. The
 * visible row comes later: SetObject receives a prefab instance, looks up the card texture name by
 * captain DB id and pushes the record into HelperTemplateControl.SetAttributes. Until then IsNull
 * stays true, and the owning list uses that to decide when to create the row. Clicks on the
 * focused row reach the stored op callback.
 */
using UnityEngine;

public class HelperInfoRecord
{
  public bool mbIsMonster;
  public uint mUserID;
  public string mUserName;
  public uint mDBID;
  public uint mVipLevel;
  public uint mUserLevel;
  public uint mRank;
  public uint mDamage;          // Only Valid for MonsterHelpers
  public byte mCapatinLevel;
  public string mHelperTex;
  public bool mbIsKiller;
}

public class HelperItem
{
  GameObject                  mObject;
  HelperTemplateControl       mHelperCtrl;
  UIEventListener.VoidDelegate mOpCallback;

  /// <summary>
  /// Allocated once per item; each Init overwrites every field except mHelperTex, which only
  /// SetObject sets.
  /// </summary>
  HelperInfoRecord            mRecord = new HelperInfoRecord();

  public void Init(TBoxHelpedUserList helpedUser, UIEventListener.VoidDelegate opCallback)
  {
    Debuger.Log("========================================= Helper Info: " + helpedUser.unUserID + ", " + helpedUser.szPlayerName + ", " + helpedUser.unCaptainDBID + ", Level:" + helpedUser.unUserLevel + ", VipLevel: " + helpedUser.unVipLevel);
    mRecord.mbIsMonster = false;
    mRecord.mUserID = helpedUser.unUserID;
    mRecord.mUserName = helpedUser.szPlayerName;
    mRecord.mDBID = helpedUser.unCaptainDBID;
    // mVipLevel receives the user level here and mUserLevel the vip level; SetObject passes
    // mVipLevel as SetAttributes' userLevel and mUserLevel as vipLevel, so each value lands in its
    // matching label.
    mRecord.mVipLevel = helpedUser.unUserLevel;
    mRecord.mUserLevel = helpedUser.unVipLevel;
    mRecord.mRank = helpedUser.unTeamLevel;
    mRecord.mDamage = 0;
    mRecord.mCapatinLevel = helpedUser.uCapatinCardLevel;
    mRecord.mbIsKiller = false;
    mOpCallback = opCallback;
  }

  public void Init(bool bIsMonster, uint userID, string userName, uint dbID, uint vipLevel, uint userLevel,
                   uint rank, uint damage, byte capatinLvl, bool isKiller, UIEventListener.VoidDelegate opCallback)
  {
    mRecord.mbIsMonster = bIsMonster;
    mRecord.mUserID = userID;
    mRecord.mUserName = userName;
    mRecord.mDBID = dbID;
    mRecord.mVipLevel = vipLevel;
    mRecord.mUserLevel = userLevel;
    mRecord.mRank = rank;
    mRecord.mDamage = damage;
    mRecord.mCapatinLevel = capatinLvl;
    mRecord.mbIsKiller = isKiller;
    mOpCallback = opCallback;
  }

  public void SetObject(GameObject obj)
  {
    mObject = obj;
    mHelperCtrl = mObject.GetComponent<HelperTemplateControl>();

    // If no pet data matches the DB id, mHelperTex keeps its earlier value, which is null on a
    // fresh item.
    DBPetData detail = DBManager.GetDBPet().GetPetData((int)mRecord.mDBID);
    if (detail != null)
    {
      mRecord.mHelperTex = detail.Card;
    }

    mHelperCtrl.SetAttributes(mRecord.mbIsMonster, mRecord.mHelperTex, mRecord.mUserName, mRecord.mUserLevel, mRecord.mVipLevel,
                              mRecord.mRank, mRecord.mDamage, mRecord.mCapatinLevel, mRecord.mbIsKiller);
    // Clicks reach mOpCallback only through an optional FocusableContents component on the row.
    FocusableContents item = mObject.GetComponent<FocusableContents>();
    if (item != null)
    {
      item.OnFocusedItemClicked = OnOpBtnClicked;
    }
  }

  public bool IsNull()
  {
    // True before SetObject and after Remove, because Unity objects compare equal to null once
    // destroyed.
    return (mObject == null);
  }

  public void Update()
  {

  }

  public void Remove()
  {
    // Destroys only the visible row; the record and callback stay on the item.
    GameObject.Destroy(mObject);
  }

  public uint GetHelperID()
  {
    return mRecord.mUserID;
  }

  public string GetHelperName()
  {
    return mRecord.mUserName;
  }

  public uint GetHelperDBID()
  {
    return mRecord.mDBID;
  }

  public void OnOpBtnClicked(GameObject go)
  {
    Debuger.Log("=============================================================OnOpBtnClicked");
    if (mOpCallback != null)
      mOpCallback(go);
  }
}
