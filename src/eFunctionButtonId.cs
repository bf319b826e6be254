/// <summary>
/// Button group positions of the function buttons; 4 is the back button's place.
/// </summary>
public enum eFunctionButtonId
{
    eFB_Back = 4,
}
