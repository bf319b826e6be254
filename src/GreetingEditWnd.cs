
/// <summary>
/// Window with no setup on open; forwards edit-mode changes to the UIGreetEdit singleton only when
/// it exists.
/// </summary>
public class GreetingEditWnd : BaseWnd
{
    public GreetingEditWnd() : base()
    {
    }

    protected override void OnOpen()
    {
    }

    public void SetEditMode(GreetEditMode editMode)
    {
        if (UIGreetEdit.Instance != null)
        {
            UIGreetEdit.Instance.SetEditMode(editMode);
        }
    }
}
