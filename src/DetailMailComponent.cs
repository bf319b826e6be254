/*
 * Shows one mail in a detail panel. ShowMailDetail resets the draggable panel's scroll,
 * reinitialises the collider updater, keeps the mail in LocalData, activates the object and fills
 * the title and content labels. It also blanks the date label and moves it just right of the
 * title. The delete handler sends LocalData's ID to OnDel, so it relies on ShowMailDetail having
 * run first.
 */
using UnityEngine;

public class DetailMailComponent : MonoBehaviour {
    /// <summary>
    /// 邮件数据
    /// </summary>
    public MailItemData LocalData;

    public UILabel ContentLabel;
    /// <summary>
    /// 邮件标题
    /// </summary>
    public UILabel TitleLable;
    /// <summary>
    /// 发件日期
    /// </summary>
    public UILabel DateLable;

    public UIScrollBar bar;
    public UIDraggablePanel DragPanel;
    public UIBoxColliderPosUpdate colliderPosUpdate;
    public LongDelegate OnDel = null;
    public void Init()
    {
    }
    public void ShowMailDetail(MailItemData data)
    {
        _ResetPosion();
        colliderPosUpdate.Init();
        LocalData = data;
        transform.gameObject.SetActive(true);
        this.setLabelContent(ContentLabel, data.Content);
        this.setLabelContent(TitleLable, data.Title);
        this.setLabelContent(DateLable, string.Empty);

        // The title's drawn width is its relative size times its scale. For example,
        // relativeSize.x 5 at scale 20 gives 100, so the date label goes to the title's x + 110.
        float length = this.TitleLable.relativeSize.x * this.TitleLable.transform.localScale.x;
        this.DateLable.transform.localPosition = new Vector3(TitleLable.transform.localPosition.x + length + 10, DateLable.transform.localPosition.y, DateLable.transform.localPosition.z);

    }
    private void setLabelContent(UILabel lbl, string text)
    {
        if (lbl != null)
        {
            lbl.text = text;
        }
    }
    private void _DelBtnnClick(GameObject go)
    {
        // This is the ID of the mail last passed to ShowMailDetail.
        long ID = LocalData.ID;

        if (OnDel != null)
        {
            OnDel(ID);
        }
    }
    private void _ResetPosion()
    {
        this.DragPanel.ResetPosition();
    }
    private void _ResizeColider()
    {
        float height = 440;
        // A bar size of 0 is treated as 1 to avoid dividing by zero. The collider height is 440 /
        // barSize: barSize 0.5 gives 880, with its centre at y -440 so it hangs down from the
        // label's top.
        float barsize = bar.barSize == 0 ? 1 : bar.barSize;
        float size = height / barsize;
        this.ContentLabel.GetComponent<BoxCollider>().size = new Vector3(30.416666f, size, -1);
        this.ContentLabel.GetComponent<BoxCollider>().center = new Vector3(15.208333f, -size / 2, -0.5f);
    }
    public delegate void LongDelegate(long id);
}
