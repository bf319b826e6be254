/// <summary>
/// Empty lifecycle hooks (Init, Begin, Update, End) that replay controllers override.
/// </summary>
public class ReplayInsBase
{
    public virtual void Init()
    {

    }

    public virtual void Begin()
    {

    }

    public virtual void Update()
    {

    }

    public virtual void End(bool force = false)
    {

    }
}
