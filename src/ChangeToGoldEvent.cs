/// <summary>
/// Holds a return callback and passes it to PreviewGetPet only once, on the first Process call that
/// finds the window registered as "PreviewWnd" open. Calls made before that window is open do
/// nothing, so Process can be called repeatedly until it takes effect.
/// </summary>
public class ChangeToGoldEvent
{
    bool mbIsProcessed = false;
    PreviewGetPet.ReturnCallback mEventCallback;

    public ChangeToGoldEvent(PreviewGetPet.ReturnCallback eventCallback)
    {
        mEventCallback = eventCallback;
    }

    public void Process()
    {
        if (mbIsProcessed == false)
        {
            PreviewWnd existWnd = (PreviewWnd)(GameApp.GetUIManager().GetWnd("PreviewWnd"));
            if (existWnd != null && existWnd.IsOpen())
            {
                mbIsProcessed = true;
                Debuger.Log("=============================================== =======================================");
                PreviewGetPet.Instance.SetReturnCallback(mEventCallback);
            }
        }
    }
}
