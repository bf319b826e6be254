/*
 * Checks the protobuf wire form of the fight report. The builders fill every nested message once,
 * each with its own number; Write and Read pass the result through ProtobufSerializer, and the
 * tests then compare fields and bytes after a round trip. Further cases fix that unknown fields
 * are kept, that zero scalars are left out, and that a subclassed message is refused.
 */
using System;
using System.IO;
using battle;
using com.elvodor;
using Xunit;

// The battle report as the client reads it: battle.GameFightReport through the precompiled model.
public class BattleReportTests
{
    /// <summary>
    /// Serializes into a growable MemoryStream and returns all its contents as the message bytes.
    /// </summary>
    static byte[] Write(object value)
    {
        MemoryStream ms = new MemoryStream();
        new ProtobufSerializer().Serialize(ms, value);
        return ms.ToArray();
    }

    static T Read<T>(byte[] data)
    {
        // Reads from a fresh stream at position 0, so data must hold exactly one message of type
        // T; the cast throws if the result is not a T.
        return (T)new ProtobufSerializer().Deserialize(new MemoryStream(data), null, typeof(T));
    }

    /// <summary>
    /// Fills every nested report message once, with a different number in each, so an assertion can
    /// tell which field came back. preTarget.counterSkills and round.inActions are single messages
    /// assigned directly, while the other sub-messages go into lists.
    /// </summary>
    static MatchFightReport Match(uint win)
    {
        MatchFightReport match = new MatchFightReport { iWin = win };
        FightCardInfo card = new FightCardInfo { iPos = 1, uCardID = 1001, uRace = 2 };
        card.cardAttr.Add(500);
        card.cardSkills.Add(new CardSkill { uSkillId = 7, uSkillLv = 3, bIsUnlocked = 1 });
        match.fightCardInfos.Add(card);
        DebutMatchReport debut = new DebutMatchReport { iPos = 1 };
        DebutSkillInfo debutSkill = new DebutSkillInfo { uEventId = 11 };
        debutSkill.targets.Add(new DebutAffectTarget { iPos = 6, counterSkill = new DebutCounterSkill { uEventId = 12 } });
        debut.debutSkills.Add(debutSkill);
        match.debutMatchReports.Add(debut);
        RoundFightReport round = new RoundFightReport { iPos = 1, uNewRound = 1 };
        PreRoundAction pre = new PreRoundAction { uEventId = 21 };
        PreRoundTargets preTarget = new PreRoundTargets { iPos = 6, counterSkills = new PreRoundCounterSkill { uEventId = 22 } };
        preTarget.affects.Add(new AffectedCardAttr { uAttrType = 1, uNewAttr = 300 });
        pre.targets.Add(preTarget);
        round.preActions.Add(pre);
        round.inActions = new InRoundAction { uEventId = 31 };
        InRoundTargets inTarget = new InRoundTargets { iPos = 7, uEventId = 32 };
        inTarget.counterSkills.Add(new InRoundCounterSkill { uEventId = 33, iPos = 1 });
        CardDeadInfo dead = new CardDeadInfo { uEventId = 34 };
        dead.uRunesEvents.Add(35);
        inTarget.deadInfos.Add(dead);
        round.inActions.targets.Add(inTarget);
        PostRoundAction post = new PostRoundAction { uEventId = 41 };
        PostRoundTargets postTarget = new PostRoundTargets { iPos = 2 };
        postTarget.affects.Add(new AffectedCardAttr { uAttrType = 2, uNewAttr = 9 });
        post.targets.Add(postTarget);
        round.postActions.Add(post);
        match.roundFightReports.Add(round);
        return match;
    }

    [Fact]
    public void ReportWithTwoMatchesRoundTrips()
    {
        GameFightReport report = new GameFightReport();
        report.matchFightReport.Add(Match(1));
        report.matchFightReport.Add(Match(0));
        byte[] data = Write(report);

        GameFightReport back = Read<GameFightReport>(data);

        Assert.Equal(2, back.matchFightReport.Count);
        MatchFightReport m = back.matchFightReport[0];
        Assert.Equal(1u, m.iWin);
        Assert.Equal(1001u, m.fightCardInfos[0].uCardID);
        Assert.Equal(3u, m.fightCardInfos[0].cardSkills[0].uSkillLv);
        Assert.Equal(12u, m.debutMatchReports[0].debutSkills[0].targets[0].counterSkill.uEventId);
        RoundFightReport r = m.roundFightReports[0];
        Assert.Equal(300u, r.preActions[0].targets[0].affects[0].uNewAttr);
        Assert.Equal(22u, r.preActions[0].targets[0].counterSkills.uEventId);
        Assert.Equal(33u, r.inActions.targets[0].counterSkills[0].uEventId);
        Assert.Equal(35u, r.inActions.targets[0].deadInfos[0].uRunesEvents[0]);
        Assert.Equal(9u, r.postActions[0].targets[0].affects[0].uNewAttr);
        // The second match was built with iWin 0, and zero scalars are left off the wire, so this
        // 0 comes back only as the field's default.
        Assert.Equal(0u, back.matchFightReport[1].iWin);
        // Writing the read report again must give the same bytes, so nothing read was lost or
        // reordered.
        Assert.Equal(data, Write(back));
    }

    [Fact]
    public void UnknownFieldSurvivesReadAndWrite()
    {
        // field 1 = 5, then an unknown field 15 = 99
        byte[] data = { 0x08, 0x05, 0x78, 0x63 };
        AffectedCardAttr attr = Read<AffectedCardAttr>(data);
        Assert.Equal(5u, attr.uAttrType);
        // Equal bytes mean that field 15, which the class does not declare, was kept on read and
        // written again after field 1.
        Assert.Equal(data, Write(attr));
    }

    [Fact]
    public void ZeroScalarIsLeftOffTheWire()
    {
        // Field 2, varint 300: the key is (2 << 3) | 0 = 0x10; the low seven bits of 300 are 0x2C,
        // which with the continuation bit give 0xAC, and 300 >> 7 = 2 gives 0x02. Field 1 with
        // value 0 writes nothing.
        Assert.Equal(new byte[] { 0x10, 0xAC, 0x02 }, Write(new AffectedCardAttr { uAttrType = 0, uNewAttr = 300 }));
    }

    class DerivedAttr : AffectedCardAttr { }

    [Fact]
    public void SubclassOfAMessageIsRefused()
    {
        // ThrowsAny accepts any exception type, so the test fixes only that writing a type derived
        // from the message fails, not how it fails.
        Assert.ThrowsAny<Exception>(() => Write(new DerivedAttr { uAttrType = 1 }));
    }
}
