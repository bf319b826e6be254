/*
 * Waits for the rewards from one claim and hands back the card ids that were gained. The
 * constructor clears CardData's card list for its source (5 for boxes, 3 for monsters).
 * ProcessCard is then called repeatedly: it adds up cards, chips, gold and exp gained, and once
 * the total equals the expected count it marks itself processed. At that point it also turns off
 * the waiting indicator, copies the card ids out and clears the list again. Every other call
 * returns null.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The event of showing the cards I got.
/// </summary>
public class ShowCardEvent
{
    bool mbIsProcessed = false;
    int mCardNums = 1;
    ShowCardEventSource mShowSource = ShowCardEventSource.eBox;

    public ShowCardEvent()
    {
    }

    public ShowCardEvent(int cardNums, ShowCardEventSource srcMode)
    {
        Debuger.Log("ZUI DEBUG-------------> : Got card Num :" + cardNums + string.Empty);
        mCardNums = cardNums;
        mShowSource = srcMode;

        // The parameterless constructor keeps count 1 and source eBox but clears nothing. A source
        // that is neither box nor monster leaves the type at 0, so no list is cleared.
        byte monsterType = 0;
        switch (mShowSource)
        {
            case ShowCardEventSource.eBox:
                monsterType = 5;
                break;
            case ShowCardEventSource.eMonster:
                monsterType = 3;
                break;
        }

        if (monsterType > 0)
        {
            CardData.Instance().ResetCardList(monsterType);
        }
    }

    public bool IsProcessed
    {
        get { return mbIsProcessed; }
    }

    public List<uint> ProcessCard()
    {
        // Any source other than box or monster reads list 3.
        byte monsterType = 3;
        switch (mShowSource)
        {
            case ShowCardEventSource.eBox:
                monsterType = 5;
                break;
            case ShowCardEventSource.eMonster:
                monsterType = 3;
                break;
        }

        if (mbIsProcessed == false)
        {
            List<uint> cards = CardData.Instance().GetCardList(monsterType);
            int chipCount = CardData.Instance().GetGainedChipCount();
            int goldCount = CardData.Instance().GetGainedGoldCount();
            int expCount = CardData.Instance().GetGainedExpCount();

            int totalGetCount = cards.Count + chipCount + goldCount + expCount;

            Debuger.Log(string.Format("===========$$$$$$$$$$$$$$$$ Req num: {0}, Got reward total:{1}, CardListNum : {2}, Chip:{3}, Gold:{4}, Exp:{5}", mCardNums, totalGetCount, cards.Count, chipCount, goldCount, expCount));
            // Completes only on an exact match. If more rewards than expected arrive before a
            // check, the total never matches again and every call returns null.
            if (totalGetCount == mCardNums)
            {
                mbIsProcessed = true;
                CommonFunc.SimplyWaiting(false);

                List<uint> got = new List<uint>();

                for (int i = 0; i < cards.Count; i++)
                {
                    got.Add(cards[i]);
                }

                CardData.Instance().ResetCardList(monsterType);

                return got;
            }

        }

        return null;
    }
}
