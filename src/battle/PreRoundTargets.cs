/*
 * Protobuf-net message for one entry of PreRoundAction.targets: an iPos, an optional
 * PreRoundCounterSkill, an AffectedCardAttr list and a CardDeadInfo list. It matches
 * InRoundTargets, but without the uEventId and with one counter message instead of a list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"PreRoundTargets")]
    public class PreRoundTargets : IExtensible
    {
        private uint _iPos = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"iPos", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint iPos
        {
            get { return _iPos; }
            set { _iPos = value; }
        }

        /// <summary>
        /// Holds one PreRoundCounterSkill, not a list. Null is not written, and the field stays
        /// null when tag 2 is absent on read.
        /// </summary>
        private PreRoundCounterSkill _counterSkills = null;
        [ProtoMember(2, IsRequired = false, Name = @"counterSkills", DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue(null)]
        public PreRoundCounterSkill counterSkills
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

        /// <summary>
        /// Shares the CardDeadInfo type with InRoundTargets.deadInfos. Entries are appended in
        /// order on read.
        /// </summary>
        private readonly List<CardDeadInfo> _deadInfos = new List<CardDeadInfo>();
        [ProtoMember(4, Name = @"deadInfos", DataFormat = DataFormat.Default)]
        public List<CardDeadInfo> deadInfos
        {
            get { return _deadInfos; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
