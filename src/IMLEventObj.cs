/// <summary>
/// A true return from DispatchEvent stops further handling.
/// </summary>
public interface IMLEventObj
{
    //处理任意类型事件
    //返回true代表不再处理
    bool DispatchEvent(MLEvent mlEvent);
}
