/*
 * Event data that records the box type given at construction.
 */
using UnityEngine;

public class BoxEventData : BaseExploreEventData
{
    public EventBoxType mBoxType = EventBoxType.eCopper;

    public BoxEventData(EventBoxType boxType)
    {
        mBoxType = boxType;
    }
}
