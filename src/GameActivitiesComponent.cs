/*
 * Builds the activities window list. Start loads the activity item prefab through the resource
 * manager and gives the "Anchor-Center" UIAnchor the UI camera. LoadActivities adds four fixed
 * activity types, each with localized text 912 to 915. AddActivity clones the prefab into the grid
 * and passes it the type and the text.
 */
using UnityEngine;

public class GameActivitiesComponent : MonoBehaviour
{
    public UIGrid activitiesSet;

    GameObject goActivityItemPrefab;
    void Start()
    {
        AddReference();
        AddEventListener();
        AttachUICamera();
    }

    void AddReference()
    {
        // The prefab is loaded only once, and later calls reuse the cached reference.
        if (null == goActivityItemPrefab)
        {
            goActivityItemPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ActivitiesWnd/ActivityItem") as GameObject;
        }
    }

    void AttachUICamera()
    {
        SetUICameraForAnchor("Anchor-Center");
    }

    void AddEventListener()
    {
    }

    public void LoadActivities()
    {
        AddActivity(ActivityItem.ActivityType.eAT_RECHARGE, GameApp.GetLocalization().GetText("LqUILocal", 912));
        AddActivity(ActivityItem.ActivityType.eAT_SPECIAL_CARD, GameApp.GetLocalization().GetText("LqUILocal", 913));
        AddActivity(ActivityItem.ActivityType.eAT_CHALLENGE, GameApp.GetLocalization().GetText("LqUILocal", 914));
        AddActivity(ActivityItem.ActivityType.eAT_INFOMATION, GameApp.GetLocalization().GetText("LqUILocal", 915));
    }

    public void AddActivity(ActivityItem.ActivityType type, string detail)
    {
        // Loads the prefab here as well, so AddActivity also works if it is called before Start
        // has run.
        AddReference();
        NGUITools.AddChild(activitiesSet.gameObject, goActivityItemPrefab).GetComponent<ActivityItem>().SetActivity(type, detail);
    }

    void SetUICameraForAnchor(string anchorObjectName)
    {
        // If the anchor child or its UIAnchor component is missing, it is skipped without an
        // error.
        Transform trCenterAnchor = this.transform.Find(anchorObjectName);
        if (null != trCenterAnchor)
        {
            UIAnchor uiAnchorComponent = trCenterAnchor.GetComponent<UIAnchor>();
            if (null != uiAnchorComponent)
            {
                uiAnchorComponent.uiCamera = GameApp.GetUIManager().GetUICamera();
            }
        }
    }
}
