/// <summary>
/// Button group positions of the confirm buttons; 0 is the first, main button.
/// </summary>
public enum eConfirmButtonId
{
    eCB_Confirm = 0,
}
