/*
 * Keeps an activity panel's delegates registered exactly once while shown, through a 0/1 counter;
 * subclasses override the two hooks that register and remove them.
 */
using UnityEngine;

public class ActivityCompBase : MonoBehaviour
{
    public void SetVisible(bool isVisible)
    {
        if (isVisible && _regCount == 0)
        {
            RegDelegate();
            _regCount++;
        }
        else if(!isVisible && _regCount == 1)
        {
            RemoveDelegate();
            _regCount--;
        }
    }

    TheFirstChargeRewardTemplate _reward;

	public virtual void RegDelegate()
	{
	
	}

	public virtual void RemoveDelegate()
	{
	
	}

    int _regCount = 0;

}
