/// <summary>
/// A true return from OnEvent stops further handling of the event.
/// </summary>
public interface IMLEvent
{
    //处理当前类型时间
    //返回true代表不再处理
    bool OnEvent(MLEvent mlEvent);
}
