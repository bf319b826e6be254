/*
 * Converts the battle report object tree to and from the protobuf wire format, using one static
 * Write and one static Read overload per message type. The base TypeModel asks GetKeyImpl for a
 * type's integer key from the read-only knownTypes table. It then passes that key to Serialize or
 * Deserialize, whose switch casts the object and calls the matching overload. Each Write walks its
 * object's members and recurses into child messages, framing each child between StartSubItem and
 * EndSubItem so that it gets a length prefix. Each Read mirrors this, opening the same frame
 * before it recurses. Apart from the key table, all state travels through the ProtoWriter or
 * ProtoReader passed down the call chain.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

namespace com.elvodor
{
    /// <summary>
    /// Precompiled protobuf-net TypeModel for the battle report messages. The tree starts at
    /// GameFightReport, which holds MatchFightReport entries. Each match holds FightCardInfo,
    /// DebutMatchReport and RoundFightReport lists. Each round nests pre-, in- and post-round
    /// actions down to AffectedCardAttr and CardDeadInfo. Every Write emits its known fields in
    /// ascending field number, skips zero scalars and null members, and then appends any retained
    /// unknown fields. Every Read accepts fields in any order and keeps the ones it does not know.
    /// </summary>
    public sealed class ProtobufSerializer : TypeModel
    {

        /// <summary>
        /// Writes an AffectedCardAttr as at most two varint fields. Example: uAttrType 5 and
        /// uNewAttr 300 encode as 08 05 10 AC 02, five bytes. The value 300 takes two bytes because
        /// it is above 127.
        /// </summary>
        private static void Write(battle.AffectedCardAttr value, ProtoWriter writer)
        {
            // Only the exact type is written. A derived object would carry members this writer
            // does not know, so it is rejected with an exception instead of being cut down
            // silently.
            if(value.GetType() != typeof(battle.AffectedCardAttr)) {
                // The check compares with GetType() and != rather than an is test, so it catches
                // every subclass of the message, not just unrelated types. The same guard opens
                // each Write overload in this class. That covers both the overloads Serialize
                // reaches directly and those called only from a parent's Write.
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.AffectedCardAttr), value.GetType());
            }
            uint attrType = value.uAttrType;
            // Zero is the protobuf default and is left off the wire. On read an absent field is
            // not assigned, so the property keeps what the constructor gave it. A 0 therefore
            // comes back as 0 only if the constructor also leaves it at 0.
            if(attrType != 0u) {
                // The field 1 varint header is the single byte 08, from 1 << 3 | 0. WriteUInt32
                // encodes according to the wire type set by the preceding WriteFieldHeader, so
                // header and value must stay paired and in this order.
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(attrType, writer);
            }
            uint newAttr = value.uNewAttr;
            // Field 2 uses header 10. A value from 0 to 127 takes one byte after it, 128 to 16383
            // takes two, and the largest uint takes five. When present, this field therefore costs
            // two to six bytes.
            if(newAttr != 0u) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(newAttr, writer);
            }
            // Fields that a Read did not recognise are kept in the object's IExtensible store and
            // written back here, after all known fields. A report passed through this code
            // therefore still carries fields that only a newer schema understands.
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads fields up to the end of the current message. For a nested message, ReadFieldHeader
        /// returns 0 at the length boundary set by the caller's StartSubItem. If value is given, it
        /// is updated in place. Otherwise an instance is created when the first field is seen, or
        /// at the end for an empty message, so the result is never null.
        /// </summary>
        private static battle.AffectedCardAttr Read(battle.AffectedCardAttr value, ProtoReader reader)
        {
            int field;
            // ReadFieldHeader consumes one tag and returns its field number, or 0 when no more
            // fields remain within the current bounds. The loop body therefore runs once per field
            // on the wire, in wire order, whatever order the writer used.
            while((field = reader.ReadFieldHeader()) > 0) {
                // The nested if chain does the work of a switch. Each level peels off one known
                // field number, and the innermost branch is the path for any number not listed,
                // including numbers that a newer schema may add.
                if(field != 1) {
                    if(field != 2) {
                        if(value == null) {
                            value = new battle.AffectedCardAttr();
                            // The new instance is registered with the reader straight after
                            // creation, before any field is read into it. Every creation point in
                            // these readers follows the same order.
                            ProtoReader.NoteObject(value, reader);
                        }
                        // Any field other than 1 or 2 is kept as extension data rather than
                        // dropped, so Write can emit it again.
                        reader.AppendExtensionData((IExtensible) value);
                    }
                    else {
                        if(value == null) {
                            value = new battle.AffectedCardAttr();
                            ProtoReader.NoteObject(value, reader);
                        }
                        // Reading the value consumes only this field's bytes and leaves the reader
                        // at the next header for the outer loop. A value of 300 arrives as AC 02
                        // and is rebuilt from its two 7-bit groups: 44 + 2 × 128 = 300.
                        uint newAttr = reader.ReadUInt32();
                        value.uNewAttr = newAttr;
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.AffectedCardAttr();
                        ProtoReader.NoteObject(value, reader);
                    }
                    // A repeated field 1 overwrites the earlier value; the last occurrence wins.
                    uint attrType = reader.ReadUInt32();
                    value.uAttrType = attrType;
                }
            }
            // Reached for a zero-length message or a stream with no fields when no instance was
            // passed in. Callers still get an object with default values.
            if(value == null) {
                value = new battle.AffectedCardAttr();
                ProtoReader.NoteObject(value, reader);
            }
            // When value was passed in, the same reference comes back. Every path above ends with
            // value set, so parent readers that add the result to a list receive an object for
            // each element.
            return value;
        }

        /// <summary>
        /// Writes the record of one card's death. Field 1 is the event id, field 2 is repeated uint
        /// rune events and field 3 is repeated DeadPassiveSkill sub-messages.
        /// </summary>
        private static void Write(battle.CardDeadInfo value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.CardDeadInfo)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.CardDeadInfo), value.GetType());
            }
            // Example: uEventId 7 and rune events 4 and 9 with no skills encode as 08 07 10 04 10
            // 09, six bytes. Because each rune carries its own header, n runes with values below
            // 128 cost 2n bytes.
            uint eventId = value.uEventId;
            if(eventId != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(eventId, writer);
            }
            List<uint> runesEvents = value.uRunesEvents;
            if(runesEvents != null) {
                // Each rune event gets its own header (tag 16, field 2 varint), never the packed
                // form. A null list and an empty list both write nothing, so a reader cannot tell
                // them apart.
                foreach(uint runeEvent in runesEvents) {
                    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                    ProtoWriter.WriteUInt32(runeEvent, writer);
                }
            }
            // A DeadPassiveSkill whose fields are all zero or null, and which holds no retained
            // fields, still produces a header and a zero length in the parent, two bytes in all.
            // On read, that pair becomes one element built from an empty sub-message.
            List<battle.DeadPassiveSkill> skills = value.skills;
            if(skills != null) {
                foreach(battle.DeadPassiveSkill skill in skills) {
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    // StartSubItem reserves the length prefix, and EndSubItem fills it in once
                    // Write(skill) has finished. The token must therefore be closed on the same
                    // writer before the next field starts. The header byte for field 3,
                    // length-delimited, is 26 (3 << 3 | 2).
                    SubItemToken token = ProtoWriter.StartSubItem(skill, writer);
                    Write(skill, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            // Retained unknown fields are appended after field 3, so on the wire they may follow
            // known fields that have higher or lower numbers. The readers in this class accept
            // fields in any order, so a later read puts them back into the extension store.
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a CardDeadInfo. Field 1 is a scalar, field 2 is repeated uint in packed or
        /// unpacked form, field 3 is repeated DeadPassiveSkill, and anything else becomes extension
        /// data.
        /// </summary>
        private static battle.CardDeadInfo Read(battle.CardDeadInfo value, ProtoReader reader)
        {
            int field;
            // Field 1 is handled in the final else, fields 2 and 3 in the middle branches, and any
            // other number in the innermost branch. A later, separate occurrence of field 2 or 3
            // returns to its branch through this outer loop.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(field != 3) {
                            if(value == null) {
                                value = new battle.CardDeadInfo();
                                ProtoReader.NoteObject(value, reader);
                            }
                            reader.AppendExtensionData((IExtensible) value);
                        }
                        else {
                            if(value == null) {
                                value = new battle.CardDeadInfo();
                                ProtoReader.NoteObject(value, reader);
                            }
                            List<battle.DeadPassiveSkill> skills = value.skills;
                            if(skills == null) {
                                skills = new List<battle.DeadPassiveSkill>();
                            }
                            // Saved so that the loop continues only while the same field number
                            // repeats.
                            int fieldNumber = reader.FieldNumber;
                            // The header of the first element has already been consumed by the
                            // outer loop, which is why this is a do-while. TryReadFieldHeader
                            // consumes the next header only when it carries the same field number,
                            // so a run of adjacent repeats is read in one pass. Any other header
                            // is left for the outer loop. A later, non-adjacent occurrence of
                            // field 3 comes back through the outer loop into this branch again.
                            do {
                                // StartSubItem reads the element's length prefix and limits the
                                // reader to that many bytes. The token holds the previous limit,
                                // which EndSubItem restores. Each StartSubItem must be matched by
                                // its EndSubItem before the parent reads its next header, or the
                                // reader stays bound to the child's limit.
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                // Passing null makes each list element a fresh instance rather
                                // than a merge into an earlier one.
                                battle.DeadPassiveSkill item = Read((battle.DeadPassiveSkill) null, reader);
                                ProtoReader.EndSubItem(token, reader);
                                // Items are added in arrival order, which matches the index order
                                // in which the writer emitted them.
                                skills.Add(item);
                            }
                            while(reader.TryReadFieldHeader(fieldNumber));
                        }
                    }
                    else {
                        if(value == null) {
                            value = new battle.CardDeadInfo();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<uint> runesEvents = value.uRunesEvents;
                        if(runesEvents == null) {
                            runesEvents = new List<uint>();
                        }
                        // Field 2 may arrive either as separate varints, each with its own header,
                        // or as one packed length-delimited block. Both forms are accepted,
                        // although Write only produces the separate form. Example for the values
                        // 1, 2, 3: unpacked is 10 01 10 02 10 03 (six bytes) and packed is 12 03
                        // 01 02 03 (five bytes).
                        if(reader.WireType != WireType.String) {
                            // For an unpacked run, the outer loop has already consumed the first
                            // 10 header, so the do-while reads a value before checking for more.
                            // Example 10 01 10 02 10 03: 1 is read, TryReadFieldHeader(2) consumes
                            // the next 10 and 2 is read, then the same again for 3. The run ends
                            // at a header of another field or at the end of the message.
                            int fieldNumber = reader.FieldNumber;
                            do {
                                runesEvents.Add(reader.ReadUInt32());
                            }
                            while(reader.TryReadFieldHeader(fieldNumber));
                        }
                        else {
                            // Inside a packed block the values are bare varints with no headers.
                            // HasSubValue returns false at the block's length boundary, and
                            // EndSubItem then checks that the block was consumed exactly.
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            // HasSubValue also sets the reader's wire type to Variant, and that is
                            // what lets ReadUInt32 decode a bare value with no header of its own.
                            // For 12 03 01 02 03, the length 3 bounds three one-byte varints. A
                            // value above 127 inside the block uses two or more of those bytes.
                            while(ProtoReader.HasSubValue(WireType.Variant, reader)) {
                                runesEvents.Add(reader.ReadUInt32());
                            }
                            ProtoReader.EndSubItem(token, reader);
                        }
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.CardDeadInfo();
                        ProtoReader.NoteObject(value, reader);
                    }
                    // If field 1 appears twice, the later value wins.
                    uint eventId = reader.ReadUInt32();
                    value.uEventId = eventId;
                }
            }
            // value is still null here only when no field at all was seen and the caller passed
            // null, as the list loops do for every element.
            if(value == null) {
                value = new battle.CardDeadInfo();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes a CardSkill as three varint fields. bIsUnlocked is carried as a uint, not as a
        /// protobuf bool. Example: skill 12, level 3, unlocked 1 encode as 08 0C 10 03 18 01, six
        /// bytes. A skill with all three at 0 writes only its extension data, if any.
        /// </summary>
        private static void Write(battle.CardSkill value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.CardSkill)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.CardSkill), value.GetType());
            }
            // A skill id of 200 needs two value bytes, C8 01, so field 1 then costs three bytes in
            // all. Ids up to 127 cost two.
            uint skillId = value.uSkillId;
            if(skillId != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(skillId, writer);
            }
            // Field 2 uses header 10. With skill 12, level 0 and unlocked 1, the middle pair is
            // dropped and the output becomes 08 0C 18 01, four bytes.
            uint skillLevel = value.uSkillLv;
            if(skillLevel != 0u) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(skillLevel, writer);
            }
            // Any non-zero value is written as it is, so a value such as 2 survives the round trip
            // instead of being reduced to 1.
            uint isUnlocked = value.bIsUnlocked;
            // Field 3 uses header 18, from 3 << 3 | 0.
            if(isUnlocked != 0u) {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(isUnlocked, writer);
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a CardSkill. Each of fields 1 to 3 is a single varint, and the last occurrence of
        /// each wins. An empty sub-message still yields an instance with all three at their
        /// constructed values.
        /// </summary>
        private static battle.CardSkill Read(battle.CardSkill value, ProtoReader reader)
        {
            int field;
            // This reader is reached from Deserialize with key 2, and from the FightCardInfo
            // reader with null for each field 6 element. Scalars are assigned as they arrive, so a
            // field absent from the stream keeps whatever the given or newly built object already
            // held.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(field != 3) {
                            if(value == null) {
                                value = new battle.CardSkill();
                                ProtoReader.NoteObject(value, reader);
                            }
                            reader.AppendExtensionData((IExtensible) value);
                        }
                        else {
                            if(value == null) {
                                value = new battle.CardSkill();
                                ProtoReader.NoteObject(value, reader);
                            }
                            // Read back as a plain uint, so whatever non-zero number was written
                            // is what comes back.
                            uint isUnlocked = reader.ReadUInt32();
                            value.bIsUnlocked = isUnlocked;
                        }
                    }
                    else {
                        if(value == null) {
                            value = new battle.CardSkill();
                            ProtoReader.NoteObject(value, reader);
                        }
                        uint skillLevel = reader.ReadUInt32();
                        value.uSkillLv = skillLevel;
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.CardSkill();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint skillId = reader.ReadUInt32();
                    value.uSkillId = skillId;
                }
            }
            if(value == null) {
                value = new battle.CardSkill();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes one target of a death effect: the position as field 1, then each AffectedCardAttr
        /// as a field 2 sub-message. Example: iPos 2 with one affect of type 5 and value 300
        /// encodes as 08 02 12 05 08 05 10 AC 02. The 05 after tag 0x12 is the byte length of the
        /// inner message.
        /// </summary>
        private static void Write(battle.DeadAffectTarget value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.DeadAffectTarget)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.DeadAffectTarget), value.GetType());
            }
            // The position is read into a uint and written with WriteUInt32, so it never pays a
            // sign-extension cost. In FightCardInfo, by contrast, the position is signed and goes
            // through WriteInt32.
            uint position = value.iPos;
            if(position != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(position, writer);
            }
            // Two affects {5, 300} and {1, 1} append 12 05 08 05 10 AC 02 and then 12 04 08 01 10
            // 01. Each element carries its own field 2 header and its own length, which EndSubItem
            // computes after the element's bytes are written.
            List<battle.AffectedCardAttr> affects = value.affects;
            if(affects != null) {
                foreach(battle.AffectedCardAttr affect in affects) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(affect, writer);
                    Write(affect, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a DeadAffectTarget. The position is a single varint, the affects are a repeated
        /// sub-message, and unknown fields are kept.
        /// </summary>
        private static battle.DeadAffectTarget Read(battle.DeadAffectTarget value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the DeadPassiveSkill reader for each target,
            // and from Deserialize with key 3. Unknown fields of a target are kept on the target
            // itself, not on its parent.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(value == null) {
                            value = new battle.DeadAffectTarget();
                            ProtoReader.NoteObject(value, reader);
                        }
                        reader.AppendExtensionData((IExtensible) value);
                    }
                    else {
                        if(value == null) {
                            value = new battle.DeadAffectTarget();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<battle.AffectedCardAttr> affects = value.affects;
                        if(affects == null) {
                            affects = new List<battle.AffectedCardAttr>();
                        }
                        // FieldNumber holds the number of the header just consumed, which is 2 in
                        // this branch. TryReadFieldHeader compares the following header against
                        // it.
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            // Each element is bounded by its own length prefix, so a malformed
                            // inner message cannot consume the fields that follow it in the
                            // parent.
                            battle.AffectedCardAttr item = Read((battle.AffectedCardAttr) null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            affects.Add(item);
                        }
                        while(reader.TryReadFieldHeader(fieldNumber));
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.DeadAffectTarget();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint position = reader.ReadUInt32();
                    value.iPos = position;
                }
            }
            if(value == null) {
                value = new battle.DeadAffectTarget();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes a passive skill triggered by a death. It sits between CardDeadInfo and
        /// DeadAffectTarget, so one death can carry several skills, each with several targets, and
        /// each target with several attribute changes.
        /// </summary>
        private static void Write(battle.DeadPassiveSkill value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.DeadPassiveSkill)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.DeadPassiveSkill), value.GetType());
            }
            // Example: event 6 with one target whose iPos is 1 and which has no affects encodes as
            // 08 06 12 02 08 01. The 02 is the length of the target's body, counted after that
            // body was written.
            uint eventId = value.uEventId;
            if(eventId != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(eventId, writer);
            }
            // One call here can nest two further framed levels, first the target and then its
            // affects. Each level's length prefix is filled in only when its EndSubItem runs, so
            // the innermost frame closes first and the outermost last.
            List<battle.DeadAffectTarget> targets = value.targets;
            if(targets != null) {
                foreach(battle.DeadAffectTarget target in targets) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(target, writer);
                    Write(target, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a DeadPassiveSkill. Field 1 is the event id and field 2 is the repeated targets.
        /// Elements of field 2 are added in stream order.
        /// </summary>
        private static battle.DeadPassiveSkill Read(battle.DeadPassiveSkill value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the CardDeadInfo reader for each field 3
            // element, and from Deserialize with key 4.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(value == null) {
                            value = new battle.DeadPassiveSkill();
                            ProtoReader.NoteObject(value, reader);
                        }
                        reader.AppendExtensionData((IExtensible) value);
                    }
                    else {
                        if(value == null) {
                            value = new battle.DeadPassiveSkill();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<battle.DeadAffectTarget> targets = value.targets;
                        if(targets == null) {
                            targets = new List<battle.DeadAffectTarget>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            // The nested Read stops when ReadFieldHeader hits the limit set by
                            // StartSubItem, not the end of the input. One target's loop therefore
                            // cannot take the parent's next field 2 header as its own.
                            battle.DeadAffectTarget item = Read((battle.DeadAffectTarget) null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            targets.Add(item);
                        }
                        while(reader.TryReadFieldHeader(fieldNumber));
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.DeadPassiveSkill();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint eventId = reader.ReadUInt32();
                    value.uEventId = eventId;
                }
            }
            if(value == null) {
                value = new battle.DeadPassiveSkill();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes one target of a debut effect with three fields: 1 is the position, 2 is an
        /// optional single DebutCounterSkill and 3 is the repeated affects. A null counterSkill
        /// writes nothing, so after a read the property stays as constructed.
        /// </summary>
        private static void Write(battle.DebutAffectTarget value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.DebutAffectTarget)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.DebutAffectTarget), value.GetType());
            }
            uint position = value.iPos;
            if(position != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(position, writer);
            }
            // Example: iPos 1 with a counter skill of event 4 and no affects encodes as 08 01 12
            // 02 08 04. An empty counter skill still writes 12 00. A null counterSkill writes
            // nothing at all, so a reader can tell the two apart.
            battle.DebutCounterSkill counterSkill = value.counterSkill;
            if(counterSkill != null) {
                // Written once and not in a loop, because the property holds one message.
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(counterSkill, writer);
                Write(counterSkill, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            // Affects use field 3 here, header 1A, because field 2 holds the counter skill. In
            // DebutCounterSkill the affects are field 2 instead, so the same AffectedCardAttr
            // bytes sit under different numbers depending on the parent.
            List<battle.AffectedCardAttr> affects = value.affects;
            if(affects != null) {
                foreach(battle.AffectedCardAttr affect in affects) {
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(affect, writer);
                    Write(affect, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a DebutAffectTarget. Fields 1 and 3 behave as elsewhere, and field 2 merges into
        /// the existing counterSkill.
        /// </summary>
        private static battle.DebutAffectTarget Read(battle.DebutAffectTarget value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the DebutRuneInfo and DebutSkillInfo readers
            // for each target, and from Deserialize with key 5.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(field != 3) {
                            if(value == null) {
                                value = new battle.DebutAffectTarget();
                                ProtoReader.NoteObject(value, reader);
                            }
                            reader.AppendExtensionData((IExtensible) value);
                        }
                        else {
                            if(value == null) {
                                value = new battle.DebutAffectTarget();
                                ProtoReader.NoteObject(value, reader);
                            }
                            List<battle.AffectedCardAttr> affects = value.affects;
                            if(affects == null) {
                                affects = new List<battle.AffectedCardAttr>();
                            }
                            int fieldNumber = reader.FieldNumber;
                            do {
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                battle.AffectedCardAttr item = Read((battle.AffectedCardAttr) null, reader);
                                ProtoReader.EndSubItem(token, reader);
                                affects.Add(item);
                            }
                            while(reader.TryReadFieldHeader(fieldNumber));
                        }
                    }
                    else {
                        if(value == null) {
                            value = new battle.DebutAffectTarget();
                            ProtoReader.NoteObject(value, reader);
                        }
                        // The length prefix is read before the nested Read, so the single counter
                        // skill is framed the same way as a list element. Its fields cannot run
                        // past its own bytes into the field 3 affects that may follow.
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        // Field 2 is a single message, not a list. The existing counterSkill is
                        // passed in, so a second occurrence of field 2 is merged into the same
                        // object rather than replacing it. This is the protobuf rule for singular
                        // message fields.
                        battle.DebutCounterSkill counterSkill = Read(value.counterSkill, reader);
                        ProtoReader.EndSubItem(token, reader);
                        // If counterSkill was null, the nested Read built a new object and this
                        // line stores it. If an object was passed in, the same reference comes
                        // back and is stored again, so later occurrences keep landing in that one
                        // object.
                        if(counterSkill != null) {
                            value.counterSkill = counterSkill;
                        }
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.DebutAffectTarget();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint position = reader.ReadUInt32();
                    value.iPos = position;
                }
            }
            if(value == null) {
                value = new battle.DebutAffectTarget();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes a counter skill raised during a debut: the event id as field 1 and the repeated
        /// AffectedCardAttr as field 2.
        /// </summary>
        private static void Write(battle.DebutCounterSkill value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.DebutCounterSkill)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.DebutCounterSkill), value.GetType());
            }
            // Example: event 2 with one affect of type 1 and value 5 encodes as 08 02 12 04 08 01
            // 10 05.
            uint eventId = value.uEventId;
            if(eventId != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(eventId, writer);
            }
            // Each element goes under field 2, header 12, in list index order. The nested Write
            // decides the element's contents and EndSubItem its length.
            List<battle.AffectedCardAttr> affects = value.affects;
            if(affects != null) {
                foreach(battle.AffectedCardAttr affect in affects) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(affect, writer);
                    Write(affect, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a DebutCounterSkill. When called from the DebutAffectTarget reader, value may be
        /// the existing counter skill, which is then filled in place.
        /// </summary>
        private static battle.DebutCounterSkill Read(battle.DebutCounterSkill value, ProtoReader reader)
        {
            int field;
            // When value is an existing counter skill, a field 1 here overwrites its uEventId, and
            // any scalar absent from this occurrence keeps what an earlier occurrence set. This is
            // how a repeated field 2 in the parent is merged rather than replaced.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(value == null) {
                            value = new battle.DebutCounterSkill();
                            ProtoReader.NoteObject(value, reader);
                        }
                        reader.AppendExtensionData((IExtensible) value);
                    }
                    else {
                        if(value == null) {
                            value = new battle.DebutCounterSkill();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<battle.AffectedCardAttr> affects = value.affects;
                        if(affects == null) {
                            affects = new List<battle.AffectedCardAttr>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            battle.AffectedCardAttr item = Read((battle.AffectedCardAttr) null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            affects.Add(item);
                        }
                        while(reader.TryReadFieldHeader(fieldNumber));
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.DebutCounterSkill();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint eventId = reader.ReadUInt32();
                    value.uEventId = eventId;
                }
            }
            if(value == null) {
                value = new battle.DebutCounterSkill();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes the debut report for one position. Field 1 is the position, field 2 is repeated
        /// DebutSkillInfo and field 3 is repeated DebutRuneInfo. All skills are written before all
        /// runes.
        /// </summary>
        private static void Write(battle.DebutMatchReport value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.DebutMatchReport)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.DebutMatchReport), value.GetType());
            }
            // Example: iPos 3 with one skill that holds only event 8, and no runes, encodes as 08
            // 03 12 02 08 08.
            uint position = value.iPos;
            if(position != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(position, writer);
            }
            // All skills are written as one run of field 2 headers, followed by the runes as a run
            // of field 3 headers. On read, each run is taken in a single do-while pass because the
            // same number repeats back to back.
            List<battle.DebutSkillInfo> debutSkills = value.debutSkills;
            if(debutSkills != null) {
                foreach(battle.DebutSkillInfo debutSkill in debutSkills) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(debutSkill, writer);
                    Write(debutSkill, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            // Runes share the inner layout of skills. Only the field number, 3 here with header
            // 1A, tells a reader which list an element joins.
            List<battle.DebutRuneInfo> debutRunes = value.debutRunes;
            if(debutRunes != null) {
                foreach(battle.DebutRuneInfo debutRune in debutRunes) {
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(debutRune, writer);
                    Write(debutRune, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a DebutMatchReport. Fields 2 and 3 are handled independently, so skills and runes
        /// may arrive interleaved. The order within each kind is kept.
        /// </summary>
        private static battle.DebutMatchReport Read(battle.DebutMatchReport value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the MatchFightReport reader for each field 2
            // element, and from Deserialize with key 7.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(field != 3) {
                            if(value == null) {
                                value = new battle.DebutMatchReport();
                                ProtoReader.NoteObject(value, reader);
                            }
                            reader.AppendExtensionData((IExtensible) value);
                        }
                        else {
                            if(value == null) {
                                value = new battle.DebutMatchReport();
                                ProtoReader.NoteObject(value, reader);
                            }
                            List<battle.DebutRuneInfo> debutRunes = value.debutRunes;
                            if(debutRunes == null) {
                                debutRunes = new List<battle.DebutRuneInfo>();
                            }
                            // A stream that alternates runs, such as 12, 1A, 12, leaves each
                            // do-while when the number changes. The outer loop then sends the next
                            // header to the other branch, and the third run comes back to this
                            // one.
                            int fieldNumber = reader.FieldNumber;
                            do {
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                battle.DebutRuneInfo item = Read((battle.DebutRuneInfo) null, reader);
                                ProtoReader.EndSubItem(token, reader);
                                debutRunes.Add(item);
                            }
                            while(reader.TryReadFieldHeader(fieldNumber));
                        }
                    }
                    else {
                        if(value == null) {
                            value = new battle.DebutMatchReport();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<battle.DebutSkillInfo> debutSkills = value.debutSkills;
                        if(debutSkills == null) {
                            debutSkills = new List<battle.DebutSkillInfo>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            battle.DebutSkillInfo item = Read((battle.DebutSkillInfo) null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            debutSkills.Add(item);
                        }
                        while(reader.TryReadFieldHeader(fieldNumber));
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.DebutMatchReport();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint position = reader.ReadUInt32();
                    value.iPos = position;
                }
            }
            if(value == null) {
                value = new battle.DebutMatchReport();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes a DebutRuneInfo. It has the same wire shape as DebutSkillInfo: the event id, here
        /// taken from uEventID, as field 1 and the repeated DebutAffectTarget as field 2.
        /// </summary>
        private static void Write(battle.DebutRuneInfo value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.DebutRuneInfo)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.DebutRuneInfo), value.GetType());
            }
            // An event id of 0 is left out. A rune with id 0 and no targets therefore has an empty
            // body, which the parent writes as a header and a 00 length.
            uint eventId = value.uEventID;
            if(eventId != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(eventId, writer);
            }
            // Each target goes through the DebutAffectTarget overload, which can itself write a
            // counter skill and affects. The length of each target is fixed only when its
            // EndSubItem runs.
            List<battle.DebutAffectTarget> targets = value.targets;
            if(targets != null) {
                foreach(battle.DebutAffectTarget target in targets) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(target, writer);
                    Write(target, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a DebutRuneInfo. Field 1 goes into uEventID and field 2 adds targets in stream
        /// order.
        /// </summary>
        private static battle.DebutRuneInfo Read(battle.DebutRuneInfo value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the DebutMatchReport reader for each field 3
            // element, and from Deserialize with key 8.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(value == null) {
                            value = new battle.DebutRuneInfo();
                            ProtoReader.NoteObject(value, reader);
                        }
                        reader.AppendExtensionData((IExtensible) value);
                    }
                    else {
                        if(value == null) {
                            value = new battle.DebutRuneInfo();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<battle.DebutAffectTarget> targets = value.targets;
                        if(targets == null) {
                            targets = new List<battle.DebutAffectTarget>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            // Each target is read starting from null, so two targets with equal
                            // contents still become two separate objects.
                            battle.DebutAffectTarget item = Read((battle.DebutAffectTarget) null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            targets.Add(item);
                        }
                        while(reader.TryReadFieldHeader(fieldNumber));
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.DebutRuneInfo();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint eventId = reader.ReadUInt32();
                    value.uEventID = eventId;
                }
            }
            if(value == null) {
                value = new battle.DebutRuneInfo();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes a DebutSkillInfo: the event id as field 1 and each DebutAffectTarget as a field 2
        /// sub-message.
        /// </summary>
        private static void Write(battle.DebutSkillInfo value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.DebutSkillInfo)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.DebutSkillInfo), value.GetType());
            }
            // Example: event 1 with one target at iPos 2, which has no counter skill and no
            // affects, encodes as 08 01 12 02 08 02.
            uint eventId = value.uEventId;
            if(eventId != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(eventId, writer);
            }
            List<battle.DebutAffectTarget> targets = value.targets;
            if(targets != null) {
                foreach(battle.DebutAffectTarget target in targets) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(target, writer);
                    Write(target, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a DebutSkillInfo. An empty sub-message produces an instance with no targets read.
        /// </summary>
        private static battle.DebutSkillInfo Read(battle.DebutSkillInfo value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the DebutMatchReport reader for each field 2
            // element, and from Deserialize with key 9.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(value == null) {
                            value = new battle.DebutSkillInfo();
                            ProtoReader.NoteObject(value, reader);
                        }
                        reader.AppendExtensionData((IExtensible) value);
                    }
                    else {
                        if(value == null) {
                            value = new battle.DebutSkillInfo();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<battle.DebutAffectTarget> targets = value.targets;
                        if(targets == null) {
                            targets = new List<battle.DebutAffectTarget>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            battle.DebutAffectTarget item = Read((battle.DebutAffectTarget) null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            targets.Add(item);
                        }
                        while(reader.TryReadFieldHeader(fieldNumber));
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.DebutSkillInfo();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint eventId = reader.ReadUInt32();
                    value.uEventId = eventId;
                }
            }
            if(value == null) {
                value = new battle.DebutSkillInfo();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes one card's state in a match, with eight fields. Fields 1, 4 and 8 are signed
        /// int32, field 2 is uint32, field 3 is uint64, fields 5 and 7 are repeated uint and field
        /// 6 is repeated CardSkill.
        /// </summary>
        private static void Write(battle.FightCardInfo value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.FightCardInfo)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.FightCardInfo), value.GetType());
            }
            // iPos, uRace and bIsDead are signed and go through WriteInt32. A negative int32 is
            // sign-extended to 64 bits on the wire, so an iPos of -1 costs ten varint bytes plus
            // the one-byte header, eleven in all, while an iPos of 1 costs two (08 01).
            int position = value.iPos;
            if(position != 0) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteInt32(position, writer);
            }
            // uCardID 1000 encodes as 10 E8 07. 1000 is 104 + 7 × 128, so the low group 104 is
            // sent first with the continuation bit set, giving E8, and then 7.
            uint cardId = value.uCardID;
            if(cardId != 0u) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(cardId, writer);
            }
            // uCardGID is 64-bit and written with WriteUInt64. Any value above 4294967295 needs
            // more than five varint bytes, up to ten for the largest.
            ulong cardGid = value.uCardGID;
            if(cardGid != 0uL) {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
                ProtoWriter.WriteUInt64(cardGid, writer);
            }
            // Field 4 uses header 20. A race of 3 costs two bytes, 20 03, because a non-negative
            // int encodes the same way as the unsigned value.
            int race = value.uRace;
            if(race != 0) {
                ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
                ProtoWriter.WriteInt32(race, writer);
            }
            // The card attributes (field 5) and runes (field 7) are written unpacked, with one
            // header per value. Read accepts both packed and unpacked.
            List<uint> cardAttr = value.cardAttr;
            if(cardAttr != null) {
                foreach(uint attr in cardAttr) {
                    ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
                    ProtoWriter.WriteUInt32(attr, writer);
                }
            }
            // Skills fall between the two uint lists on the wire because field 6 lies between 5
            // and 7. A card with attrs 1 and 2 and one skill with id 12 writes 28 01 28 02 32 02
            // 08 0C for those fields.
            List<battle.CardSkill> cardSkills = value.cardSkills;
            if(cardSkills != null) {
                foreach(battle.CardSkill cardSkill in cardSkills) {
                    ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(cardSkill, writer);
                    Write(cardSkill, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            // Rune values use header 38, from 7 << 3 | 0, one header per value.
            List<uint> runes = value.runes;
            if(runes != null) {
                foreach(uint rune in runes) {
                    ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
                    ProtoWriter.WriteUInt32(rune, writer);
                }
            }
            // Written as a signed int, so any non-zero value is kept as it is, not just 1.
            int isDead = value.bIsDead;
            // bIsDead 1 encodes as 40 01. The field 8 header is 40, from 8 << 3 | 0.
            if(isDead != 0) {
                ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
                ProtoWriter.WriteInt32(isDead, writer);
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// The nested if chain dispatches on field numbers 1 to 8. Any other number is kept as
        /// extension data.
        /// </summary>
        private static battle.FightCardInfo Read(battle.FightCardInfo value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the MatchFightReport reader for each field 1
            // element, and from Deserialize with key 10. The chain tests field numbers from 1
            // upward, so higher numbers pass more tests before they are handled.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(field != 3) {
                            if(field != 4) {
                                if(field != 5) {
                                    if(field != 6) {
                                        if(field != 7) {
                                            if(field != 8) {
                                                if(value == null) {
                                                    value = new battle.FightCardInfo();
                                                    ProtoReader.NoteObject(value, reader);
                                                }
                                                reader.AppendExtensionData((IExtensible) value);
                                            }
                                            else {
                                                if(value == null) {
                                                    value = new battle.FightCardInfo();
                                                    ProtoReader.NoteObject(value, reader);
                                                }
                                                // This uses the same signed decoding as field 1: a
                                                // ten-byte sign-extended varint comes back as the
                                                // negative int it was written from.
                                                int isDead = reader.ReadInt32();
                                                value.bIsDead = isDead;
                                            }
                                        }
                                        else {
                                            if(value == null) {
                                                value = new battle.FightCardInfo();
                                                ProtoReader.NoteObject(value, reader);
                                            }
                                            List<uint> runes = value.runes;
                                            if(runes == null) {
                                                runes = new List<uint>();
                                            }
                                            // As with field 5, the runes may arrive packed or
                                            // unpacked. The wire type of the header decides which
                                            // branch reads them.
                                            if(reader.WireType != WireType.String) {
                                                // Example: 38 05 38 06 gives two runes in one pass.
                                                // The second 38 header is consumed by
                                                // TryReadFieldHeader(7), not by the outer loop.
                                                int fieldNumber = reader.FieldNumber;
                                                do {
                                                    runes.Add(reader.ReadUInt32());
                                                }
                                                while(reader.TryReadFieldHeader(fieldNumber));
                                            }
                                            else {
                                                // A packed block bounds several runes under one
                                                // header and length. With three runes the packed
                                                // form is smaller: 3A 03 05 06 07 is five bytes,
                                                // against six for the unpacked 38 05 38 06 38 07.
                                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                                while(ProtoReader.HasSubValue(WireType.Variant, reader)) {
                                                    runes.Add(reader.ReadUInt32());
                                                }
                                                ProtoReader.EndSubItem(token, reader);
                                            }
                                        }
                                    }
                                    else {
                                        if(value == null) {
                                            value = new battle.FightCardInfo();
                                            ProtoReader.NoteObject(value, reader);
                                        }
                                        List<battle.CardSkill> cardSkills = value.cardSkills;
                                        if(cardSkills == null) {
                                            cardSkills = new List<battle.CardSkill>();
                                        }
                                        // Each CardSkill is read starting from null, so two field
                                        // 6 elements yield two distinct objects even when their
                                        // contents are identical.
                                        int fieldNumber = reader.FieldNumber;
                                        do {
                                            SubItemToken token = ProtoReader.StartSubItem(reader);
                                            battle.CardSkill item = Read((battle.CardSkill) null, reader);
                                            ProtoReader.EndSubItem(token, reader);
                                            cardSkills.Add(item);
                                        }
                                        while(reader.TryReadFieldHeader(fieldNumber));
                                    }
                                }
                                else {
                                    if(value == null) {
                                        value = new battle.FightCardInfo();
                                        ProtoReader.NoteObject(value, reader);
                                    }
                                    List<uint> cardAttr = value.cardAttr;
                                    if(cardAttr == null) {
                                        cardAttr = new List<uint>();
                                    }
                                    // A length-delimited header means a packed block. A varint
                                    // header means one value per header.
                                    if(reader.WireType != WireType.String) {
                                        // Example: for 28 01 28 02 32 ..., after 1 and 2 are read,
                                        // TryReadFieldHeader(5) sees field 6 and leaves that
                                        // header for the outer loop, which ends the attr run.
                                        int fieldNumber = reader.FieldNumber;
                                        do {
                                            cardAttr.Add(reader.ReadUInt32());
                                        }
                                        while(reader.TryReadFieldHeader(fieldNumber));
                                    }
                                    else {
                                        SubItemToken token = ProtoReader.StartSubItem(reader);
                                        while(ProtoReader.HasSubValue(WireType.Variant, reader)) {
                                            cardAttr.Add(reader.ReadUInt32());
                                        }
                                        ProtoReader.EndSubItem(token, reader);
                                    }
                                }
                            }
                            else {
                                if(value == null) {
                                    value = new battle.FightCardInfo();
                                    ProtoReader.NoteObject(value, reader);
                                }
                                int race = reader.ReadInt32();
                                value.uRace = race;
                            }
                        }
                        else {
                            if(value == null) {
                                value = new battle.FightCardInfo();
                                ProtoReader.NoteObject(value, reader);
                            }
                            // ReadUInt64 keeps all 64 bits of the id. A 32-bit read here would not
                            // be able to hold ids above 4294967295.
                            ulong cardGid = reader.ReadUInt64();
                            value.uCardGID = cardGid;
                        }
                    }
                    else {
                        if(value == null) {
                            value = new battle.FightCardInfo();
                            ProtoReader.NoteObject(value, reader);
                        }
                        // uCardID is read with ReadUInt32 to match the unsigned write, so E8 07
                        // decodes back to 1000.
                        uint cardId = reader.ReadUInt32();
                        value.uCardID = cardId;
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.FightCardInfo();
                        ProtoReader.NoteObject(value, reader);
                    }
                    // ReadInt32 matches the signed write, so a position of -1 comes back as -1
                    // rather than as a large unsigned number.
                    int position = reader.ReadInt32();
                    value.iPos = position;
                }
            }
            if(value == null) {
                value = new battle.FightCardInfo();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes the root message. Its only field is 1, a repeated MatchFightReport, with one
        /// sub-message per entry in list order.
        /// </summary>
        private static void Write(battle.GameFightReport value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.GameFightReport)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.GameFightReport), value.GetType());
            }
            // Two matches become two field 1 entries, each opening with header 0A and its own
            // length prefix. Nothing here writes a length for the report itself; only the match
            // entries are framed.
            List<battle.MatchFightReport> matchReports = value.matchFightReport;
            if(matchReports != null) {
                foreach(battle.MatchFightReport matchReport in matchReports) {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(matchReport, writer);
                    Write(matchReport, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads the root message. An empty stream still returns a report, created at the end of
        /// the loop.
        /// </summary>
        private static battle.GameFightReport Read(battle.GameFightReport value, ProtoReader reader)
        {
            int field;
            // When this is the outermost message, the loop ends when the input runs out. Inside
            // nested readers, the same call stops at the sub-item boundary instead.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(value == null) {
                        value = new battle.GameFightReport();
                        ProtoReader.NoteObject(value, reader);
                    }
                    reader.AppendExtensionData((IExtensible) value);
                }
                else {
                    if(value == null) {
                        value = new battle.GameFightReport();
                        ProtoReader.NoteObject(value, reader);
                    }
                    List<battle.MatchFightReport> matchReports = value.matchFightReport;
                    if(matchReports == null) {
                        matchReports = new List<battle.MatchFightReport>();
                    }
                    int fieldNumber = reader.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        battle.MatchFightReport item = Read((battle.MatchFightReport) null, reader);
                        ProtoReader.EndSubItem(token, reader);
                        // Each match is a complete nested tree read starting from null. A match's
                        // cards, debut reports and rounds are all finished before the next 0A
                        // header is examined.
                        matchReports.Add(item);
                    }
                    while(reader.TryReadFieldHeader(fieldNumber));
                }
            }
            if(value == null) {
                value = new battle.GameFightReport();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes an in-round action: the event id as field 1 and each InRoundTargets as a field 2
        /// sub-message.
        /// </summary>
        private static void Write(battle.InRoundAction value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.InRoundAction)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.InRoundAction), value.GetType());
            }
            // Example: event 5 with one target at iPos 1 and nothing else encodes as 08 05 12 02
            // 08 01.
            uint eventId = value.uEventId;
            if(eventId != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(eventId, writer);
            }
            // Each InRoundTargets can itself fan out into counter skills, self passive skills,
            // affects and deaths. All of that is written before EndSubItem can set the target's
            // length.
            List<battle.InRoundTargets> targets = value.targets;
            if(targets != null) {
                foreach(battle.InRoundTargets target in targets) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(target, writer);
                    Write(target, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads an InRoundAction. The targets are added in stream order, and unknown fields are
        /// kept.
        /// </summary>
        private static battle.InRoundAction Read(battle.InRoundAction value, ProtoReader reader)
        {
            int field;
            // This reader is reached from the RoundFightReport reader for field 3, where value may
            // be the round's existing inActions, and from Deserialize with key 12. In the merge
            // case, a field 1 here overwrites that action's event id.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(value == null) {
                            value = new battle.InRoundAction();
                            ProtoReader.NoteObject(value, reader);
                        }
                        reader.AppendExtensionData((IExtensible) value);
                    }
                    else {
                        if(value == null) {
                            value = new battle.InRoundAction();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<battle.InRoundTargets> targets = value.targets;
                        if(targets == null) {
                            targets = new List<battle.InRoundTargets>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            // Each target is read starting from null, so it is a new object even
                            // while the enclosing action is being merged into.
                            battle.InRoundTargets item = Read((battle.InRoundTargets) null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            targets.Add(item);
                        }
                        while(reader.TryReadFieldHeader(fieldNumber));
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.InRoundAction();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint eventId = reader.ReadUInt32();
                    value.uEventId = eventId;
                }
            }
            if(value == null) {
                value = new battle.InRoundAction();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes one counter-skill caster. Field 1 is the position, field 2 is the event id and
        /// field 3 is the repeated AffectedCardAttr.
        /// </summary>
        private static void Write(battle.InRoundCCCasters value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.InRoundCCCasters)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.InRoundCCCasters), value.GetType());
            }
            // Example: iPos 2 and event 9 with no affects encode as 08 02 10 09, four bytes.
            uint position = value.iPos;
            if(position != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(position, writer);
            }
            uint eventId = value.uEventId;
            if(eventId != 0u) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(eventId, writer);
            }
            // The affects sit under field 3, header 1A, after the two scalars.
            List<battle.AffectedCardAttr> affects = value.affects;
            if(affects != null) {
                foreach(battle.AffectedCardAttr affect in affects) {
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(affect, writer);
                    Write(affect, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads an InRoundCCCasters. Fields 1 and 2 are single varints where the last occurrence
        /// wins, and field 3 is repeated.
        /// </summary>
        private static battle.InRoundCCCasters Read(battle.InRoundCCCasters value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the InRoundCounterSkill reader for each field
            // 2 element, and from Deserialize with key 13.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(field != 3) {
                            if(value == null) {
                                value = new battle.InRoundCCCasters();
                                ProtoReader.NoteObject(value, reader);
                            }
                            reader.AppendExtensionData((IExtensible) value);
                        }
                        else {
                            if(value == null) {
                                value = new battle.InRoundCCCasters();
                                ProtoReader.NoteObject(value, reader);
                            }
                            List<battle.AffectedCardAttr> affects = value.affects;
                            if(affects == null) {
                                affects = new List<battle.AffectedCardAttr>();
                            }
                            int fieldNumber = reader.FieldNumber;
                            do {
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                battle.AffectedCardAttr item = Read((battle.AffectedCardAttr) null, reader);
                                ProtoReader.EndSubItem(token, reader);
                                affects.Add(item);
                            }
                            while(reader.TryReadFieldHeader(fieldNumber));
                        }
                    }
                    else {
                        if(value == null) {
                            value = new battle.InRoundCCCasters();
                            ProtoReader.NoteObject(value, reader);
                        }
                        uint eventId = reader.ReadUInt32();
                        value.uEventId = eventId;
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.InRoundCCCasters();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint position = reader.ReadUInt32();
                    value.iPos = position;
                }
            }
            if(value == null) {
                value = new battle.InRoundCCCasters();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes an InRoundCounterPassiveSkill: the event id as field 1 and the affects as field
        /// 2.
        /// </summary>
        private static void Write(battle.InRoundCounterPassiveSkill value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.InRoundCounterPassiveSkill)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.InRoundCounterPassiveSkill), value.GetType());
            }
            // Example: event 11 with no affects encodes as 08 0B. With no event and no affects the
            // body is empty, and the InRoundSelfPassiveSkill parent writes 12 00 for it.
            uint eventId = value.uEventId;
            if(eventId != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(eventId, writer);
            }
            List<battle.AffectedCardAttr> affects = value.affects;
            if(affects != null) {
                foreach(battle.AffectedCardAttr affect in affects) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(affect, writer);
                    Write(affect, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads an InRoundCounterPassiveSkill. When reached from the self-passive reader, value
        /// may already exist and is filled in place.
        /// </summary>
        private static battle.InRoundCounterPassiveSkill Read(battle.InRoundCounterPassiveSkill value, ProtoReader reader)
        {
            int field;
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(value == null) {
                            value = new battle.InRoundCounterPassiveSkill();
                            ProtoReader.NoteObject(value, reader);
                        }
                        reader.AppendExtensionData((IExtensible) value);
                    }
                    else {
                        if(value == null) {
                            value = new battle.InRoundCounterPassiveSkill();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<battle.AffectedCardAttr> affects = value.affects;
                        if(affects == null) {
                            affects = new List<battle.AffectedCardAttr>();
                        }
                        // Field 2 elements are read starting from null, so merging into the
                        // enclosing counter skill never merges one affect into another.
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            battle.AffectedCardAttr item = Read((battle.AffectedCardAttr) null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            affects.Add(item);
                        }
                        while(reader.TryReadFieldHeader(fieldNumber));
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.InRoundCounterPassiveSkill();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint eventId = reader.ReadUInt32();
                    value.uEventId = eventId;
                }
            }
            if(value == null) {
                value = new battle.InRoundCounterPassiveSkill();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes an InRoundCounterSkill with four fields: 1 is the event id, 2 is the repeated
        /// casters, 3 is the position and 4 is the repeated affects. The casters come before the
        /// position on the wire because field order follows field number.
        /// </summary>
        private static void Write(battle.InRoundCounterSkill value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.InRoundCounterSkill)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.InRoundCounterSkill), value.GetType());
            }
            // Example: event 3, one caster with no non-zero fields and no retained data, and iPos
            // 1 encode as 08 03 12 00 18 01. The empty caster still costs a header and a zero
            // length.
            uint eventId = value.uEventId;
            if(eventId != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(eventId, writer);
            }
            List<battle.InRoundCCCasters> casters = value.casters;
            if(casters != null) {
                foreach(battle.InRoundCCCasters caster in casters) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(caster, writer);
                    Write(caster, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            // The position is field 3, header 18, so it is written after the list of casters.
            uint position = value.iPos;
            if(position != 0u) {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(position, writer);
            }
            // The affects are field 4, header 22, from 4 << 3 | 2.
            List<battle.AffectedCardAttr> affects = value.affects;
            if(affects != null) {
                foreach(battle.AffectedCardAttr affect in affects) {
                    ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(affect, writer);
                    Write(affect, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads an InRoundCounterSkill. Field 2 holds InRoundCCCasters and field 4 holds
        /// AffectedCardAttr. The two lists are kept apart only by field number.
        /// </summary>
        private static battle.InRoundCounterSkill Read(battle.InRoundCounterSkill value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the InRoundTargets reader for each field 3
            // element, and from Deserialize with key 15.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(field != 3) {
                            if(field != 4) {
                                if(value == null) {
                                    value = new battle.InRoundCounterSkill();
                                    ProtoReader.NoteObject(value, reader);
                                }
                                reader.AppendExtensionData((IExtensible) value);
                            }
                            else {
                                if(value == null) {
                                    value = new battle.InRoundCounterSkill();
                                    ProtoReader.NoteObject(value, reader);
                                }
                                List<battle.AffectedCardAttr> affects = value.affects;
                                if(affects == null) {
                                    affects = new List<battle.AffectedCardAttr>();
                                }
                                int fieldNumber = reader.FieldNumber;
                                do {
                                    SubItemToken token = ProtoReader.StartSubItem(reader);
                                    battle.AffectedCardAttr item = Read((battle.AffectedCardAttr) null, reader);
                                    ProtoReader.EndSubItem(token, reader);
                                    affects.Add(item);
                                }
                                while(reader.TryReadFieldHeader(fieldNumber));
                            }
                        }
                        else {
                            if(value == null) {
                                value = new battle.InRoundCounterSkill();
                                ProtoReader.NoteObject(value, reader);
                            }
                            uint position = reader.ReadUInt32();
                            value.iPos = position;
                        }
                    }
                    else {
                        if(value == null) {
                            value = new battle.InRoundCounterSkill();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<battle.InRoundCCCasters> casters = value.casters;
                        if(casters == null) {
                            casters = new List<battle.InRoundCCCasters>();
                        }
                        // Casters are read by the InRoundCCCasters reader, which stores its own
                        // iPos and event id on the caster object. Those values never touch this
                        // counter skill's field 3 position.
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            battle.InRoundCCCasters item = Read((battle.InRoundCCCasters) null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            casters.Add(item);
                        }
                        while(reader.TryReadFieldHeader(fieldNumber));
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.InRoundCounterSkill();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint eventId = reader.ReadUInt32();
                    value.uEventId = eventId;
                }
            }
            if(value == null) {
                value = new battle.InRoundCounterSkill();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes an InRoundSelfPassiveSkill. Field 1 is the event id, field 2 is a single
        /// InRoundCounterPassiveSkill held in counterSkills and field 3 is the repeated affects.
        /// </summary>
        private static void Write(battle.InRoundSelfPassiveSkill value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.InRoundSelfPassiveSkill)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.InRoundSelfPassiveSkill), value.GetType());
            }
            // Example: event 4 with a counter passive skill of event 2 and no affects encodes as
            // 08 04 12 02 08 02.
            uint eventId = value.uEventId;
            if(eventId != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(eventId, writer);
            }
            // counterSkills holds a single object here, so it is written once, without a loop,
            // under field 2 with header 12.
            battle.InRoundCounterPassiveSkill counterSkill = value.counterSkills;
            if(counterSkill != null) {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(counterSkill, writer);
                Write(counterSkill, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            List<battle.AffectedCardAttr> affects = value.affects;
            if(affects != null) {
                foreach(battle.AffectedCardAttr affect in affects) {
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(affect, writer);
                    Write(affect, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads an InRoundSelfPassiveSkill. Field 2 merges into the existing counterSkills object,
        /// while field 3 adds a new element per occurrence.
        /// </summary>
        private static battle.InRoundSelfPassiveSkill Read(battle.InRoundSelfPassiveSkill value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the InRoundTargets reader for each field 4
            // element, and from Deserialize with key 16.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(field != 3) {
                            if(value == null) {
                                value = new battle.InRoundSelfPassiveSkill();
                                ProtoReader.NoteObject(value, reader);
                            }
                            reader.AppendExtensionData((IExtensible) value);
                        }
                        else {
                            if(value == null) {
                                value = new battle.InRoundSelfPassiveSkill();
                                ProtoReader.NoteObject(value, reader);
                            }
                            List<battle.AffectedCardAttr> affects = value.affects;
                            if(affects == null) {
                                affects = new List<battle.AffectedCardAttr>();
                            }
                            int fieldNumber = reader.FieldNumber;
                            do {
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                battle.AffectedCardAttr item = Read((battle.AffectedCardAttr) null, reader);
                                ProtoReader.EndSubItem(token, reader);
                                affects.Add(item);
                            }
                            while(reader.TryReadFieldHeader(fieldNumber));
                        }
                    }
                    else {
                        if(value == null) {
                            value = new battle.InRoundSelfPassiveSkill();
                            ProtoReader.NoteObject(value, reader);
                        }
                        // As with the other single message fields, the frame is opened before the
                        // nested Read. The counter passive skill therefore cannot read into any
                        // field 3 affects that follow.
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        // Field 2 is a single message held in counterSkills. Passing the current
                        // object in merges a repeated occurrence into it instead of starting over.
                        battle.InRoundCounterPassiveSkill counterSkill = Read(value.counterSkills, reader);
                        ProtoReader.EndSubItem(token, reader);
                        // If counterSkills was null, the nested Read created the object and it is
                        // stored here. Otherwise the same object comes back and is stored again.
                        if(counterSkill != null) {
                            value.counterSkills = counterSkill;
                        }
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.InRoundSelfPassiveSkill();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint eventId = reader.ReadUInt32();
                    value.uEventId = eventId;
                }
            }
            if(value == null) {
                value = new battle.InRoundSelfPassiveSkill();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes one target of an in-round action, the widest per-target message. Field 1 is the
        /// position, 2 is the event id, 3 is the counter skills, 4 is the self passive skills, 5 is
        /// the affects and 6 is the deaths. The header byte for field 6, length-delimited, is 50 (6
        /// &lt;&lt; 3 | 2).
        /// </summary>
        private static void Write(battle.InRoundTargets value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.InRoundTargets)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.InRoundTargets), value.GetType());
            }
            // Example: iPos 1 and event 2 with all four lists null encode as 08 01 10 02, four
            // bytes.
            uint position = value.iPos;
            if(position != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(position, writer);
            }
            uint eventId = value.uEventId;
            if(eventId != 0u) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(eventId, writer);
            }
            // Counter skills are field 3, header 1A.
            List<battle.InRoundCounterSkill> counterSkills = value.counterSkills;
            if(counterSkills != null) {
                foreach(battle.InRoundCounterSkill counterSkill in counterSkills) {
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(counterSkill, writer);
                    Write(counterSkill, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            // Self passive skills are field 4, header 22.
            List<battle.InRoundSelfPassiveSkill> selfSkills = value.selfSkills;
            if(selfSkills != null) {
                foreach(battle.InRoundSelfPassiveSkill selfSkill in selfSkills) {
                    ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(selfSkill, writer);
                    Write(selfSkill, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            // Affects are field 5, header 2A.
            List<battle.AffectedCardAttr> affects = value.affects;
            if(affects != null) {
                foreach(battle.AffectedCardAttr affect in affects) {
                    ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(affect, writer);
                    Write(affect, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            // Deaths go through the same CardDeadInfo overload used by PreRoundTargets and
            // PostRoundTargets, so a death nests the same skill, target and affect levels in all
            // three places.
            List<battle.CardDeadInfo> deadInfos = value.deadInfos;
            if(deadInfos != null) {
                foreach(battle.CardDeadInfo deadInfo in deadInfos) {
                    ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(deadInfo, writer);
                    Write(deadInfo, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads an InRoundTargets. The nested chain covers fields 1 to 6, and the four list fields
        /// each add elements in stream order.
        /// </summary>
        private static battle.InRoundTargets Read(battle.InRoundTargets value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the InRoundAction reader for each field 2
            // element, and from Deserialize with key 17. Fields 1 and 2 are scalars, and fields 3
            // to 6 are lists read with the same do-while pattern.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(field != 3) {
                            if(field != 4) {
                                if(field != 5) {
                                    if(field != 6) {
                                        if(value == null) {
                                            value = new battle.InRoundTargets();
                                            ProtoReader.NoteObject(value, reader);
                                        }
                                        reader.AppendExtensionData((IExtensible) value);
                                    }
                                    else {
                                        if(value == null) {
                                            value = new battle.InRoundTargets();
                                            ProtoReader.NoteObject(value, reader);
                                        }
                                        List<battle.CardDeadInfo> deadInfos = value.deadInfos;
                                        if(deadInfos == null) {
                                            deadInfos = new List<battle.CardDeadInfo>();
                                        }
                                        int fieldNumber = reader.FieldNumber;
                                        do {
                                            SubItemToken token = ProtoReader.StartSubItem(reader);
                                            // Each death is read within its own frame, and inside
                                            // it the CardDeadInfo reader opens further frames for
                                            // its skills. Frames therefore nest as deep as the
                                            // data does.
                                            battle.CardDeadInfo item = Read((battle.CardDeadInfo) null, reader);
                                            ProtoReader.EndSubItem(token, reader);
                                            deadInfos.Add(item);
                                        }
                                        while(reader.TryReadFieldHeader(fieldNumber));
                                    }
                                }
                                else {
                                    if(value == null) {
                                        value = new battle.InRoundTargets();
                                        ProtoReader.NoteObject(value, reader);
                                    }
                                    List<battle.AffectedCardAttr> affects = value.affects;
                                    if(affects == null) {
                                        affects = new List<battle.AffectedCardAttr>();
                                    }
                                    int fieldNumber = reader.FieldNumber;
                                    do {
                                        SubItemToken token = ProtoReader.StartSubItem(reader);
                                        battle.AffectedCardAttr item = Read((battle.AffectedCardAttr) null, reader);
                                        ProtoReader.EndSubItem(token, reader);
                                        affects.Add(item);
                                    }
                                    while(reader.TryReadFieldHeader(fieldNumber));
                                }
                            }
                            else {
                                if(value == null) {
                                    value = new battle.InRoundTargets();
                                    ProtoReader.NoteObject(value, reader);
                                }
                                List<battle.InRoundSelfPassiveSkill> selfSkills = value.selfSkills;
                                if(selfSkills == null) {
                                    selfSkills = new List<battle.InRoundSelfPassiveSkill>();
                                }
                                int fieldNumber = reader.FieldNumber;
                                do {
                                    SubItemToken token = ProtoReader.StartSubItem(reader);
                                    battle.InRoundSelfPassiveSkill item = Read((battle.InRoundSelfPassiveSkill) null, reader);
                                    ProtoReader.EndSubItem(token, reader);
                                    selfSkills.Add(item);
                                }
                                while(reader.TryReadFieldHeader(fieldNumber));
                            }
                        }
                        else {
                            if(value == null) {
                                value = new battle.InRoundTargets();
                                ProtoReader.NoteObject(value, reader);
                            }
                            List<battle.InRoundCounterSkill> counterSkills = value.counterSkills;
                            if(counterSkills == null) {
                                counterSkills = new List<battle.InRoundCounterSkill>();
                            }
                            int fieldNumber = reader.FieldNumber;
                            do {
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                battle.InRoundCounterSkill item = Read((battle.InRoundCounterSkill) null, reader);
                                ProtoReader.EndSubItem(token, reader);
                                counterSkills.Add(item);
                            }
                            while(reader.TryReadFieldHeader(fieldNumber));
                        }
                    }
                    else {
                        if(value == null) {
                            value = new battle.InRoundTargets();
                            ProtoReader.NoteObject(value, reader);
                        }
                        uint eventId = reader.ReadUInt32();
                        value.uEventId = eventId;
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.InRoundTargets();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint position = reader.ReadUInt32();
                    value.iPos = position;
                }
            }
            if(value == null) {
                value = new battle.InRoundTargets();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes one match. Field 1 is the cards, field 2 is the debut reports, field 3 is the
        /// rounds and field 4, iWin, comes last. An iWin of 0 is not written, so a reader cannot
        /// tell 0 from an absent field.
        /// </summary>
        private static void Write(battle.MatchFightReport value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.MatchFightReport)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.MatchFightReport), value.GetType());
            }
            // Cards are field 1, header 0A. Example: one card with only iPos 1 writes 0A 02 08 01.
            List<battle.FightCardInfo> fightCardInfos = value.fightCardInfos;
            if(fightCardInfos != null) {
                foreach(battle.FightCardInfo fightCardInfo in fightCardInfos) {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(fightCardInfo, writer);
                    Write(fightCardInfo, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            // Debut reports are field 2, header 12.
            List<battle.DebutMatchReport> debutReports = value.debutMatchReports;
            if(debutReports != null) {
                foreach(battle.DebutMatchReport debutReport in debutReports) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(debutReport, writer);
                    Write(debutReport, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            // Rounds are field 3, header 1A, and each round carries its own pre-, in- and
            // post-round tree.
            List<battle.RoundFightReport> roundReports = value.roundFightReports;
            if(roundReports != null) {
                foreach(battle.RoundFightReport roundReport in roundReports) {
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(roundReport, writer);
                    Write(roundReport, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            // Example: iWin 1 appends 20 01 after all the round sub-messages.
            uint win = value.iWin;
            if(win != 0u) {
                ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(win, writer);
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a MatchFightReport. The three list fields may come in any order or interleaved,
        /// and iWin may appear anywhere; the last occurrence wins.
        /// </summary>
        private static battle.MatchFightReport Read(battle.MatchFightReport value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the GameFightReport reader for each field 1
            // element, and from Deserialize with key 18.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(field != 3) {
                            if(field != 4) {
                                if(value == null) {
                                    value = new battle.MatchFightReport();
                                    ProtoReader.NoteObject(value, reader);
                                }
                                reader.AppendExtensionData((IExtensible) value);
                            }
                            else {
                                if(value == null) {
                                    value = new battle.MatchFightReport();
                                    ProtoReader.NoteObject(value, reader);
                                }
                                // iWin is read with ReadUInt32. When field 4 is absent, iWin keeps
                                // the value the object already had.
                                uint win = reader.ReadUInt32();
                                value.iWin = win;
                            }
                        }
                        else {
                            if(value == null) {
                                value = new battle.MatchFightReport();
                                ProtoReader.NoteObject(value, reader);
                            }
                            List<battle.RoundFightReport> roundReports = value.roundFightReports;
                            if(roundReports == null) {
                                roundReports = new List<battle.RoundFightReport>();
                            }
                            int fieldNumber = reader.FieldNumber;
                            do {
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                battle.RoundFightReport item = Read((battle.RoundFightReport) null, reader);
                                ProtoReader.EndSubItem(token, reader);
                                roundReports.Add(item);
                            }
                            while(reader.TryReadFieldHeader(fieldNumber));
                        }
                    }
                    else {
                        if(value == null) {
                            value = new battle.MatchFightReport();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<battle.DebutMatchReport> debutReports = value.debutMatchReports;
                        if(debutReports == null) {
                            debutReports = new List<battle.DebutMatchReport>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            battle.DebutMatchReport item = Read((battle.DebutMatchReport) null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            debutReports.Add(item);
                        }
                        while(reader.TryReadFieldHeader(fieldNumber));
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.MatchFightReport();
                        ProtoReader.NoteObject(value, reader);
                    }
                    List<battle.FightCardInfo> fightCardInfos = value.fightCardInfos;
                    if(fightCardInfos == null) {
                        fightCardInfos = new List<battle.FightCardInfo>();
                    }
                    int fieldNumber = reader.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        battle.FightCardInfo item = Read((battle.FightCardInfo) null, reader);
                        ProtoReader.EndSubItem(token, reader);
                        fightCardInfos.Add(item);
                    }
                    while(reader.TryReadFieldHeader(fieldNumber));
                }
            }
            if(value == null) {
                value = new battle.MatchFightReport();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes a post-round action: the event id as field 1 and each PostRoundTargets as a field
        /// 2 sub-message.
        /// </summary>
        private static void Write(battle.PostRoundAction value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.PostRoundAction)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.PostRoundAction), value.GetType());
            }
            // Example: event 1 with one target at iPos 3 and no lists encodes as 08 01 12 02 08
            // 03.
            uint eventId = value.uEventId;
            if(eventId != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(eventId, writer);
            }
            List<battle.PostRoundTargets> targets = value.targets;
            if(targets != null) {
                foreach(battle.PostRoundTargets target in targets) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(target, writer);
                    Write(target, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a PostRoundAction. An empty sub-message gives an instance with the event id left
        /// as constructed.
        /// </summary>
        private static battle.PostRoundAction Read(battle.PostRoundAction value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the RoundFightReport reader for each field 4
            // element, and from Deserialize with key 19.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(value == null) {
                            value = new battle.PostRoundAction();
                            ProtoReader.NoteObject(value, reader);
                        }
                        reader.AppendExtensionData((IExtensible) value);
                    }
                    else {
                        if(value == null) {
                            value = new battle.PostRoundAction();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<battle.PostRoundTargets> targets = value.targets;
                        if(targets == null) {
                            targets = new List<battle.PostRoundTargets>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            battle.PostRoundTargets item = Read((battle.PostRoundTargets) null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            targets.Add(item);
                        }
                        while(reader.TryReadFieldHeader(fieldNumber));
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.PostRoundAction();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint eventId = reader.ReadUInt32();
                    value.uEventId = eventId;
                }
            }
            if(value == null) {
                value = new battle.PostRoundAction();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes one post-round target. Field 1 is the position, field 2 is the affects and field
        /// 3 is the deaths, which are taken from the deadinfos property.
        /// </summary>
        private static void Write(battle.PostRoundTargets value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.PostRoundTargets)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.PostRoundTargets), value.GetType());
            }
            uint position = value.iPos;
            if(position != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(position, writer);
            }
            // Affects are field 2, header 12, and the deaths that follow are field 3, header 1A.
            List<battle.AffectedCardAttr> affects = value.affects;
            if(affects != null) {
                foreach(battle.AffectedCardAttr affect in affects) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(affect, writer);
                    Write(affect, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            List<battle.CardDeadInfo> deadInfos = value.deadinfos;
            if(deadInfos != null) {
                foreach(battle.CardDeadInfo deadInfo in deadInfos) {
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(deadInfo, writer);
                    Write(deadInfo, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a PostRoundTargets. Field 3 items are CardDeadInfo messages, each read within its
        /// own length boundary.
        /// </summary>
        private static battle.PostRoundTargets Read(battle.PostRoundTargets value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the PostRoundAction reader for each field 2
            // element, and from Deserialize with key 20.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(field != 3) {
                            if(value == null) {
                                value = new battle.PostRoundTargets();
                                ProtoReader.NoteObject(value, reader);
                            }
                            reader.AppendExtensionData((IExtensible) value);
                        }
                        else {
                            if(value == null) {
                                value = new battle.PostRoundTargets();
                                ProtoReader.NoteObject(value, reader);
                            }
                            List<battle.CardDeadInfo> deadInfos = value.deadinfos;
                            if(deadInfos == null) {
                                deadInfos = new List<battle.CardDeadInfo>();
                            }
                            int fieldNumber = reader.FieldNumber;
                            do {
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                battle.CardDeadInfo item = Read((battle.CardDeadInfo) null, reader);
                                ProtoReader.EndSubItem(token, reader);
                                deadInfos.Add(item);
                            }
                            while(reader.TryReadFieldHeader(fieldNumber));
                        }
                    }
                    else {
                        if(value == null) {
                            value = new battle.PostRoundTargets();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<battle.AffectedCardAttr> affects = value.affects;
                        if(affects == null) {
                            affects = new List<battle.AffectedCardAttr>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            battle.AffectedCardAttr item = Read((battle.AffectedCardAttr) null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            affects.Add(item);
                        }
                        while(reader.TryReadFieldHeader(fieldNumber));
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.PostRoundTargets();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint position = reader.ReadUInt32();
                    value.iPos = position;
                }
            }
            if(value == null) {
                value = new battle.PostRoundTargets();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes a pre-round action: the event id as field 1 and each PreRoundTargets as a field 2
        /// sub-message.
        /// </summary>
        private static void Write(battle.PreRoundAction value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.PreRoundAction)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.PreRoundAction), value.GetType());
            }
            // Example: event 2 with one target at iPos 4, no counter skill and no lists encodes as
            // 08 02 12 02 08 04.
            uint eventId = value.uEventId;
            if(eventId != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(eventId, writer);
            }
            List<battle.PreRoundTargets> targets = value.targets;
            if(targets != null) {
                foreach(battle.PreRoundTargets target in targets) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(target, writer);
                    Write(target, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a PreRoundAction. The targets are added in stream order, and unknown fields are
        /// kept.
        /// </summary>
        private static battle.PreRoundAction Read(battle.PreRoundAction value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the RoundFightReport reader for each field 2
            // element, and from Deserialize with key 21.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(value == null) {
                            value = new battle.PreRoundAction();
                            ProtoReader.NoteObject(value, reader);
                        }
                        reader.AppendExtensionData((IExtensible) value);
                    }
                    else {
                        if(value == null) {
                            value = new battle.PreRoundAction();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<battle.PreRoundTargets> targets = value.targets;
                        if(targets == null) {
                            targets = new List<battle.PreRoundTargets>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            battle.PreRoundTargets item = Read((battle.PreRoundTargets) null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            targets.Add(item);
                        }
                        while(reader.TryReadFieldHeader(fieldNumber));
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.PreRoundAction();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint eventId = reader.ReadUInt32();
                    value.uEventId = eventId;
                }
            }
            if(value == null) {
                value = new battle.PreRoundAction();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes a PreRoundCounterSkill. Field 1 is the event id and field 2 is the newAttrs list
        /// of AffectedCardAttr.
        /// </summary>
        private static void Write(battle.PreRoundCounterSkill value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.PreRoundCounterSkill)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.PreRoundCounterSkill), value.GetType());
            }
            // Example: event 3 with one new attr of type 2 and value 10 encodes as 08 03 12 04 08
            // 02 10 0A.
            uint eventId = value.uEventId;
            if(eventId != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(eventId, writer);
            }
            // newAttrs is written exactly like the affects lists elsewhere: under field 2, with
            // one framed element each.
            List<battle.AffectedCardAttr> newAttrs = value.newAttrs;
            if(newAttrs != null) {
                foreach(battle.AffectedCardAttr newAttr in newAttrs) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(newAttr, writer);
                    Write(newAttr, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a PreRoundCounterSkill. When called from the PreRoundTargets reader, value may be
        /// the existing instance, which is then updated in place.
        /// </summary>
        private static battle.PreRoundCounterSkill Read(battle.PreRoundCounterSkill value, ProtoReader reader)
        {
            int field;
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(value == null) {
                            value = new battle.PreRoundCounterSkill();
                            ProtoReader.NoteObject(value, reader);
                        }
                        reader.AppendExtensionData((IExtensible) value);
                    }
                    else {
                        if(value == null) {
                            value = new battle.PreRoundCounterSkill();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<battle.AffectedCardAttr> newAttrs = value.newAttrs;
                        if(newAttrs == null) {
                            newAttrs = new List<battle.AffectedCardAttr>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            battle.AffectedCardAttr item = Read((battle.AffectedCardAttr) null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            newAttrs.Add(item);
                        }
                        while(reader.TryReadFieldHeader(fieldNumber));
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.PreRoundCounterSkill();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint eventId = reader.ReadUInt32();
                    value.uEventId = eventId;
                }
            }
            if(value == null) {
                value = new battle.PreRoundCounterSkill();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes one pre-round target. Field 1 is the position, field 2 is an optional single
        /// PreRoundCounterSkill, field 3 is the affects and field 4 is the deaths.
        /// </summary>
        private static void Write(battle.PreRoundTargets value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.PreRoundTargets)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.PreRoundTargets), value.GetType());
            }
            // Example: iPos 1 with a counter skill of event 5 and no lists encodes as 08 01 12 02
            // 08 05.
            uint position = value.iPos;
            if(position != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(position, writer);
            }
            battle.PreRoundCounterSkill counterSkill = value.counterSkills;
            if(counterSkill != null) {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(counterSkill, writer);
                Write(counterSkill, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            // Affects are field 3, header 1A, and deaths are field 4, header 22.
            List<battle.AffectedCardAttr> affects = value.affects;
            if(affects != null) {
                foreach(battle.AffectedCardAttr affect in affects) {
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(affect, writer);
                    Write(affect, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            List<battle.CardDeadInfo> deadInfos = value.deadInfos;
            if(deadInfos != null) {
                foreach(battle.CardDeadInfo deadInfo in deadInfos) {
                    ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(deadInfo, writer);
                    Write(deadInfo, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a PreRoundTargets. Fields 3 and 4 add one element per occurrence, while field 2
        /// merges into a single object.
        /// </summary>
        private static battle.PreRoundTargets Read(battle.PreRoundTargets value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the PreRoundAction reader for each field 2
            // element, and from Deserialize with key 23.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(field != 3) {
                            if(field != 4) {
                                if(value == null) {
                                    value = new battle.PreRoundTargets();
                                    ProtoReader.NoteObject(value, reader);
                                }
                                reader.AppendExtensionData((IExtensible) value);
                            }
                            else {
                                if(value == null) {
                                    value = new battle.PreRoundTargets();
                                    ProtoReader.NoteObject(value, reader);
                                }
                                List<battle.CardDeadInfo> deadInfos = value.deadInfos;
                                if(deadInfos == null) {
                                    deadInfos = new List<battle.CardDeadInfo>();
                                }
                                int fieldNumber = reader.FieldNumber;
                                do {
                                    SubItemToken token = ProtoReader.StartSubItem(reader);
                                    battle.CardDeadInfo item = Read((battle.CardDeadInfo) null, reader);
                                    ProtoReader.EndSubItem(token, reader);
                                    deadInfos.Add(item);
                                }
                                while(reader.TryReadFieldHeader(fieldNumber));
                            }
                        }
                        else {
                            if(value == null) {
                                value = new battle.PreRoundTargets();
                                ProtoReader.NoteObject(value, reader);
                            }
                            List<battle.AffectedCardAttr> affects = value.affects;
                            if(affects == null) {
                                affects = new List<battle.AffectedCardAttr>();
                            }
                            int fieldNumber = reader.FieldNumber;
                            do {
                                SubItemToken token = ProtoReader.StartSubItem(reader);
                                battle.AffectedCardAttr item = Read((battle.AffectedCardAttr) null, reader);
                                ProtoReader.EndSubItem(token, reader);
                                affects.Add(item);
                            }
                            while(reader.TryReadFieldHeader(fieldNumber));
                        }
                    }
                    else {
                        if(value == null) {
                            value = new battle.PreRoundTargets();
                            ProtoReader.NoteObject(value, reader);
                        }
                        // The frame is opened before the nested Read, so the counter skill's
                        // fields stay within its own bytes and cannot take the affects or deaths
                        // that follow.
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        // Field 2 is a single PreRoundCounterSkill. The existing instance is
                        // passed in, so a second occurrence of the field merges into it.
                        battle.PreRoundCounterSkill counterSkill = Read(value.counterSkills, reader);
                        ProtoReader.EndSubItem(token, reader);
                        // If counterSkills was null, the nested Read built a new object, which is
                        // stored here. Otherwise the same instance comes back and is stored again.
                        if(counterSkill != null) {
                            value.counterSkills = counterSkill;
                        }
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.PreRoundTargets();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint position = reader.ReadUInt32();
                    value.iPos = position;
                }
            }
            if(value == null) {
                value = new battle.PreRoundTargets();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }

        /// <summary>
        /// Writes one round. The field order follows the round itself: 2 is the pre-round actions
        /// (a list), 3 is one in-round action, 4 is the post-round actions (a list) and 5,
        /// uNewRound, comes last.
        /// </summary>
        private static void Write(battle.RoundFightReport value, ProtoWriter writer)
        {
            if(value.GetType() != typeof(battle.RoundFightReport)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(battle.RoundFightReport), value.GetType());
            }
            // Example: iPos 1, no actions and uNewRound 1 encode as 08 01 28 01. The last pair is
            // field 5, with header 28.
            uint position = value.iPos;
            if(position != 0u) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(position, writer);
            }
            // Pre-round actions are field 2, header 12, one framed element per list entry.
            List<battle.PreRoundAction> preActions = value.preActions;
            if(preActions != null) {
                foreach(battle.PreRoundAction preAction in preActions) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(preAction, writer);
                    Write(preAction, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            // There is at most one in-round action per round, written once if present.
            battle.InRoundAction inAction = value.inActions;
            if(inAction != null) {
                ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(inAction, writer);
                Write(inAction, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            // Post-round actions are field 4, header 22, written after the single in-round action.
            List<battle.PostRoundAction> postActions = value.postActions;
            if(postActions != null) {
                foreach(battle.PostRoundAction postAction in postActions) {
                    ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(postAction, writer);
                    Write(postAction, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            uint newRound = value.uNewRound;
            if(newRound != 0u) {
                ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
                ProtoWriter.WriteUInt32(newRound, writer);
            }
            ProtoWriter.AppendExtensionData((IExtensible) value, writer);
        }

        /// <summary>
        /// Reads a RoundFightReport. The phases are told apart only by field number, so their
        /// relative order on the wire does not affect the result.
        /// </summary>
        private static battle.RoundFightReport Read(battle.RoundFightReport value, ProtoReader reader)
        {
            int field;
            // This reader is reached with null from the MatchFightReport reader for each field 3
            // element, and from Deserialize with key 24.
            while((field = reader.ReadFieldHeader()) > 0) {
                if(field != 1) {
                    if(field != 2) {
                        if(field != 3) {
                            if(field != 4) {
                                if(field != 5) {
                                    if(value == null) {
                                        value = new battle.RoundFightReport();
                                        ProtoReader.NoteObject(value, reader);
                                    }
                                    reader.AppendExtensionData((IExtensible) value);
                                }
                                else {
                                    if(value == null) {
                                        value = new battle.RoundFightReport();
                                        ProtoReader.NoteObject(value, reader);
                                    }
                                    uint newRound = reader.ReadUInt32();
                                    value.uNewRound = newRound;
                                }
                            }
                            else {
                                if(value == null) {
                                    value = new battle.RoundFightReport();
                                    ProtoReader.NoteObject(value, reader);
                                }
                                List<battle.PostRoundAction> postActions = value.postActions;
                                if(postActions == null) {
                                    postActions = new List<battle.PostRoundAction>();
                                }
                                int fieldNumber = reader.FieldNumber;
                                do {
                                    SubItemToken token = ProtoReader.StartSubItem(reader);
                                    battle.PostRoundAction item = Read((battle.PostRoundAction) null, reader);
                                    ProtoReader.EndSubItem(token, reader);
                                    postActions.Add(item);
                                }
                                while(reader.TryReadFieldHeader(fieldNumber));
                            }
                        }
                        else {
                            if(value == null) {
                                value = new battle.RoundFightReport();
                                ProtoReader.NoteObject(value, reader);
                            }
                            // Opening the frame first bounds the in-round action to its own
                            // length, so its targets cannot absorb the round's field 4 post-round
                            // actions.
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            // Field 3 is one InRoundAction, not a list. The current inActions is
                            // passed in, so repeated occurrences merge into one object.
                            battle.InRoundAction inAction = Read(value.inActions, reader);
                            ProtoReader.EndSubItem(token, reader);
                            // A null inActions is replaced by the object the nested Read built. An
                            // existing one comes back as the same reference and is stored again.
                            if(inAction != null) {
                                value.inActions = inAction;
                            }
                        }
                    }
                    else {
                        if(value == null) {
                            value = new battle.RoundFightReport();
                            ProtoReader.NoteObject(value, reader);
                        }
                        List<battle.PreRoundAction> preActions = value.preActions;
                        if(preActions == null) {
                            preActions = new List<battle.PreRoundAction>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            battle.PreRoundAction item = Read((battle.PreRoundAction) null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            preActions.Add(item);
                        }
                        while(reader.TryReadFieldHeader(fieldNumber));
                    }
                }
                else {
                    if(value == null) {
                        value = new battle.RoundFightReport();
                        ProtoReader.NoteObject(value, reader);
                    }
                    uint position = reader.ReadUInt32();
                    value.iPos = position;
                }
            }
            if(value == null) {
                value = new battle.RoundFightReport();
                ProtoReader.NoteObject(value, reader);
            }
            return value;
        }
        /// <summary>
        /// Maps each message type to the integer key that Serialize and Deserialize switch on.
        /// These numbers must match the case labels in both switches: key 10 means FightCardInfo in
        /// all three places. A mismatch would cast a value to the wrong message type. The capacity
        /// of 25 equals the entry count, so adding a type means a new key 25, a new case in each
        /// switch and a larger capacity.
        /// </summary>
        private static readonly Dictionary<Type, int> knownTypes = new Dictionary<Type, int>(25)
{
{ typeof (battle.AffectedCardAttr), 0 },
{ typeof (battle.CardDeadInfo), 1 },
{ typeof (battle.CardSkill), 2 },
{ typeof (battle.DeadAffectTarget), 3 },
{ typeof (battle.DeadPassiveSkill), 4 },
{ typeof (battle.DebutAffectTarget), 5 },
{ typeof (battle.DebutCounterSkill), 6 },
{ typeof (battle.DebutMatchReport), 7 },
{ typeof (battle.DebutRuneInfo), 8 },
{ typeof (battle.DebutSkillInfo), 9 },
{ typeof (battle.FightCardInfo), 10 },
{ typeof (battle.GameFightReport), 11 },
{ typeof (battle.InRoundAction), 12 },
{ typeof (battle.InRoundCCCasters), 13 },
{ typeof (battle.InRoundCounterPassiveSkill), 14 },
{ typeof (battle.InRoundCounterSkill), 15 },
{ typeof (battle.InRoundSelfPassiveSkill), 16 },
{ typeof (battle.InRoundTargets), 17 },
{ typeof (battle.MatchFightReport), 18 },
{ typeof (battle.PostRoundAction), 19 },
{ typeof (battle.PostRoundTargets), 20 },
{ typeof (battle.PreRoundAction), 21 },
{ typeof (battle.PreRoundCounterSkill), 22 },
{ typeof (battle.PreRoundTargets), 23 },
{ typeof (battle.RoundFightReport), 24 }};

        /// <summary>
        /// Lookup is by exact Type, so a subclass of a listed message is not found either. Anything
        /// not in the table gets -1, which the base TypeModel takes to mean this model has no
        /// serializer for the type.
        /// </summary>
        protected override int GetKeyImpl(System.Type key)
        {
            int index;
            // TryGetValue looks the Type up in the table. A hit returns the key from 0 to 24 that
            // both switches below expect.
            if(ProtobufSerializer.knownTypes.TryGetValue(key, out index)) {
                return index;
            }
            return -1;
        }

        /// <summary>
        /// Dispatches on the key returned by GetKeyImpl and casts value to the matching type. A key
        /// outside 0 to 24 reaches the default branch, which writes nothing and raises no
        /// exception.
        /// </summary>
        protected override void Serialize(int key, object value, ProtoWriter dest)
        {
            // Each case casts the object and calls the overload for that type, and that overload
            // recurses into the children itself. Only the top-level object passes through this
            // switch.
            switch(key) {
                case 0: {
                    // An explicit cast to the wrong class throws InvalidCastException, so the key
                    // and the runtime type of value must come from the same knownTypes entry.
                    ProtobufSerializer.Write((battle.AffectedCardAttr) value, dest);
                    return;
                }
                case 1: {
                    ProtobufSerializer.Write((battle.CardDeadInfo) value, dest);
                    return;
                }
                case 2: {
                    ProtobufSerializer.Write((battle.CardSkill) value, dest);
                    return;
                }
                case 3: {
                    ProtobufSerializer.Write((battle.DeadAffectTarget) value, dest);
                    return;
                }
                case 4: {
                    ProtobufSerializer.Write((battle.DeadPassiveSkill) value, dest);
                    return;
                }
                case 5: {
                    ProtobufSerializer.Write((battle.DebutAffectTarget) value, dest);
                    return;
                }
                case 6: {
                    ProtobufSerializer.Write((battle.DebutCounterSkill) value, dest);
                    return;
                }
                case 7: {
                    ProtobufSerializer.Write((battle.DebutMatchReport) value, dest);
                    return;
                }
                case 8: {
                    ProtobufSerializer.Write((battle.DebutRuneInfo) value, dest);
                    return;
                }
                case 9: {
                    ProtobufSerializer.Write((battle.DebutSkillInfo) value, dest);
                    return;
                }
                case 10: {
                    ProtobufSerializer.Write((battle.FightCardInfo) value, dest);
                    return;
                }
                case 11: {
                    ProtobufSerializer.Write((battle.GameFightReport) value, dest);
                    return;
                }
                case 12: {
                    ProtobufSerializer.Write((battle.InRoundAction) value, dest);
                    return;
                }
                case 13: {
                    ProtobufSerializer.Write((battle.InRoundCCCasters) value, dest);
                    return;
                }
                case 14: {
                    ProtobufSerializer.Write((battle.InRoundCounterPassiveSkill) value, dest);
                    return;
                }
                case 15: {
                    ProtobufSerializer.Write((battle.InRoundCounterSkill) value, dest);
                    return;
                }
                case 16: {
                    ProtobufSerializer.Write((battle.InRoundSelfPassiveSkill) value, dest);
                    return;
                }
                case 17: {
                    ProtobufSerializer.Write((battle.InRoundTargets) value, dest);
                    return;
                }
                case 18: {
                    ProtobufSerializer.Write((battle.MatchFightReport) value, dest);
                    return;
                }
                case 19: {
                    ProtobufSerializer.Write((battle.PostRoundAction) value, dest);
                    return;
                }
                case 20: {
                    ProtobufSerializer.Write((battle.PostRoundTargets) value, dest);
                    return;
                }
                case 21: {
                    ProtobufSerializer.Write((battle.PreRoundAction) value, dest);
                    return;
                }
                case 22: {
                    ProtobufSerializer.Write((battle.PreRoundCounterSkill) value, dest);
                    return;
                }
                case 23: {
                    ProtobufSerializer.Write((battle.PreRoundTargets) value, dest);
                    return;
                }
                case 24: {
                    ProtobufSerializer.Write((battle.RoundFightReport) value, dest);
                    return;
                }
                default: {
                    return;
                }
            }
        }

        /// <summary>
        /// Dispatches on the key returned by GetKeyImpl. A non-null value is cast to the keyed type
        /// and filled in place, so fields in the stream overwrite or extend that instance. A null
        /// value makes the reader build a new one. A key outside 0 to 24 returns null.
        /// </summary>
        protected override object Deserialize(int key, object value, ProtoReader source)
        {
            // As in Serialize, nested messages are read by the typed overloads directly and do not
            // return through this switch.
            switch(key) {
                case 0: {
                    // Casting null to a class type yields null. A caller without an instance
                    // therefore reaches the overload with null and gets back a newly built
                    // message.
                    return ProtobufSerializer.Read((battle.AffectedCardAttr) value, source);
                }
                case 1: {
                    return ProtobufSerializer.Read((battle.CardDeadInfo) value, source);
                }
                case 2: {
                    return ProtobufSerializer.Read((battle.CardSkill) value, source);
                }
                case 3: {
                    return ProtobufSerializer.Read((battle.DeadAffectTarget) value, source);
                }
                case 4: {
                    return ProtobufSerializer.Read((battle.DeadPassiveSkill) value, source);
                }
                case 5: {
                    return ProtobufSerializer.Read((battle.DebutAffectTarget) value, source);
                }
                case 6: {
                    return ProtobufSerializer.Read((battle.DebutCounterSkill) value, source);
                }
                case 7: {
                    return ProtobufSerializer.Read((battle.DebutMatchReport) value, source);
                }
                case 8: {
                    return ProtobufSerializer.Read((battle.DebutRuneInfo) value, source);
                }
                case 9: {
                    return ProtobufSerializer.Read((battle.DebutSkillInfo) value, source);
                }
                case 10: {
                    return ProtobufSerializer.Read((battle.FightCardInfo) value, source);
                }
                case 11: {
                    return ProtobufSerializer.Read((battle.GameFightReport) value, source);
                }
                case 12: {
                    return ProtobufSerializer.Read((battle.InRoundAction) value, source);
                }
                case 13: {
                    return ProtobufSerializer.Read((battle.InRoundCCCasters) value, source);
                }
                case 14: {
                    return ProtobufSerializer.Read((battle.InRoundCounterPassiveSkill) value, source);
                }
                case 15: {
                    return ProtobufSerializer.Read((battle.InRoundCounterSkill) value, source);
                }
                case 16: {
                    return ProtobufSerializer.Read((battle.InRoundSelfPassiveSkill) value, source);
                }
                case 17: {
                    return ProtobufSerializer.Read((battle.InRoundTargets) value, source);
                }
                case 18: {
                    return ProtobufSerializer.Read((battle.MatchFightReport) value, source);
                }
                case 19: {
                    return ProtobufSerializer.Read((battle.PostRoundAction) value, source);
                }
                case 20: {
                    return ProtobufSerializer.Read((battle.PostRoundTargets) value, source);
                }
                case 21: {
                    return ProtobufSerializer.Read((battle.PreRoundAction) value, source);
                }
                case 22: {
                    return ProtobufSerializer.Read((battle.PreRoundCounterSkill) value, source);
                }
                case 23: {
                    return ProtobufSerializer.Read((battle.PreRoundTargets) value, source);
                }
                case 24: {
                    return ProtobufSerializer.Read((battle.RoundFightReport) value, source);
                }
                default: {
                    return null;
                }
            }
        }
    }
}
