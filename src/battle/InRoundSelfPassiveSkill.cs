/*
 * Protobuf-net message for one entry of InRoundTargets.selfSkills: a uEventId, an optional
 * InRoundCounterPassiveSkill and an AffectedCardAttr list. Like DebutAffectTarget and
 * PreRoundTargets, it has one optional nested counter message beside its own affects.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"InRoundSelfPassiveSkill")]
    public class InRoundSelfPassiveSkill : IExtensible
    {
        private uint _uEventId = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"uEventId", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint uEventId
        {
            get { return _uEventId; }
            set { _uEventId = value; }
        }

        /// <summary>
        /// Null until set or read. A null value is not written, and a message with no tag 2 leaves
        /// it null, so readers must check for null.
        /// </summary>
        private InRoundCounterPassiveSkill _counterSkills = null;
        [ProtoMember(2, IsRequired = false, Name = @"counterSkills", DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue(null)]
        public InRoundCounterPassiveSkill counterSkills
        {
            get { return _counterSkills; }
            set { _counterSkills = value; }
        }

        private readonly List<AffectedCardAttr> _affects = new List<AffectedCardAttr>();
        [ProtoMember(3, Name = @"affects", DataFormat = DataFormat.Default)]
        public List<AffectedCardAttr> affects
        {
            get { return _affects; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
