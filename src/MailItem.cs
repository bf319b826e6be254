/*
 * Shows one mail row: the title, shortened to 14 characters, and the send time in parentheses. A
 * "NewSprite" child is visible while the mail is unread. A vertical drag beyond 30 units asks the
 * player's mail store for new mail.
 */
using UnityEngine;

public class MailItem : MonoBehaviour {
    /// <summary>
    /// 动态更新的标题
    /// </summary>
    public UILabel TitleLabel;
    /// <summary>
    /// 生成邮件日期
    /// </summary>
    public UILabel DateLabel;
    public void SetItem(MailItemData data)
    {
        this.SetLabelContent(TitleLabel, _getStr(data.Title));
        this.SetLabelContent(DateLabel, "(" + data.SendTime.ToString("yyyy-MM-dd H:mm:ss") + ")");

        float length = this.TitleLabel.relativeSize.x * this.TitleLabel.transform.localScale.x;
        this.SetRead(data.IsRead);
    }

    private string _getStr(string title)
    {
        string shownTitle = title;
        // A 20-character title is shown as its first 14 characters plus "...", 17 characters in
        // all.
        if (title.Length >14)
        {
            shownTitle = title.Substring(0, 14)+"...";
        }
        return shownTitle;
    }

    void OnDrag(Vector2 delta)
    {
        // The check applies to each drag event's delta, so a long fast drag can request new mail
        // more than once.
        if (delta.y > 30f || delta.y < -30f)
        {
            GameApp.GetMainRole().LocalPlayerMail.RequestNew();
        }
    }
    private void SetLabelContent(UILabel label, string content)
    {
        if (null != label)
        {
            label.text = content;
        }
    }
    public void SetRead(bool readed)
    {
        // The row must have a direct child named "NewSprite"; it is shown only while the mail is
        // unread.
        GameObject newSprite = transform.Find("NewSprite").gameObject;
        newSprite.SetActive(!readed);
    }
}
