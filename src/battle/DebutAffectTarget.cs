/*
 * Protobuf-net message for one iPos under a DebutSkillInfo or DebutRuneInfo. It holds an optional
 * DebutCounterSkill plus the AffectedCardAttr list for that iPos.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace battle
{
    [Serializable, ProtoContract(Name = @"DebutAffectTarget")]
    public class DebutAffectTarget : IExtensible
    {
        private uint _iPos = default(uint);
        [ProtoMember(1, IsRequired = false, Name = @"iPos", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(uint))]
        public uint iPos
        {
            get { return _iPos; }
            set { _iPos = value; }
        }

        /// <summary>
        /// Null by default. When it is null, tag 2 is not written, and when tag 2 is absent on read
        /// it stays null, so callers must check for null before use.
        /// </summary>
        private DebutCounterSkill _counterSkill = null;
        [ProtoMember(2, IsRequired = false, Name = @"counterSkill", DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue(null)]
        public DebutCounterSkill counterSkill
        {
            get { return _counterSkill; }
            set { _counterSkill = value; }
        }

        /// <summary>
        /// Filled in place through the getter, and the order of entries is kept.
        /// </summary>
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
