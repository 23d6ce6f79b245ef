/*
 * Editor graph node describing one animation behaviour: three animation clips, an action type,
 * keyframe events that carry command strings, and several attack flags. It saves and restores
 * itself through the ISerializable pattern. GetObjectData writes the base node's data first, then
 * its own named values, and the private constructor reads them back the same way. Two lookups scan
 * the keyframe events for a command string: one returns that event's frame, and the other reads a
 * stored value that decides whether to go idle.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Runtime.Serialization;

namespace NodeSys {
    [Serializable]
	public class AnimNode : NodePanel {
        /// <summary>
        /// This constant is always what gets written as FileVersion. fileVersion holds whatever
        /// version the loaded data carried, and reads are gated on it.
        /// </summary>
        public const int VERSION = 2;
        public int fileVersion;

        public BaseAction.ActionType AnimationType;

        public SerializableUnityType<AnimationClip> AttackClip = new SerializableUnityType<AnimationClip>();
        public SerializableUnityType<AnimationClip> ParryClip = new SerializableUnityType<AnimationClip>();
        public SerializableUnityType<AnimationClip> ParryToStunClip = new SerializableUnityType<AnimationClip>();
        public List<LzAnimationEvent> KeyFrameEvents = new List<LzAnimationEvent>();

        /// <summary>
        /// Runtime counter that GetObjectData doesn't write, so it starts at 0 after loading.
        /// </summary>
        [NonSerialized]
        public int NumberOfConnection = 0;
        
        [NonSerialized]
        public int TotalNumberOfAttacks = 0;

        public bool IsUnblockabel = false;

        public bool AddRotationAfter = false;

        public bool IsBaseAttack = false;

        public bool IsBigKickback = false;

        int _SelectedKeyEvent = -1;

        int _FrameNumer = 0;
        int _FrameNumerLastFrame = 0;

        public List<Transition> Transitions = new List<Transition>();

        public float OffsetCutFrame = 0f;

        public AnimNode()
            : base() {
            nodeName = "Behaviour";
            nodeLinkType = NodeLinkType.ANIM_NODE;
        }

        /// <summary>
        /// Deserialization constructor for the ISerializable pattern. Field initializers still run
        /// first, so the three clip wrappers and the lists exist before SetObjectData fills them.
        /// </summary>
        private AnimNode(SerializationInfo info, StreamingContext ctxt)
            : base() {
            SetObjectData(info, ctxt);
        }

        protected override void SetObjectData(SerializationInfo info, StreamingContext ctxt) {
            base.SetObjectData(info, ctxt);
            AttackClip.SetObjectData(info);
            ParryClip.SetObjectData(info);
            ParryToStunClip.SetObjectData(info);

            // GetInt32 throws when the key is absent, so data without FileVersion can't be loaded.
            // Every version from 0 up reads the same keys.
            fileVersion = info.GetInt32("FileVersion");
            if(fileVersion >= 0) {
                this.AnimationType = (BaseAction.ActionType)info.GetInt32("AnimationType");
                // Replaces the empty list created by the initializer with the stored one.
                this.KeyFrameEvents = (List<LzAnimationEvent>)info.GetValue("KeyFrameEvents", typeof(List<LzAnimationEvent>));
                
                this.IsUnblockabel = info.GetBoolean("IsUnblockabel");
                this.AddRotationAfter = info.GetBoolean("AddRotationAfter");
                this.IsBaseAttack = info.GetBoolean("IsBaseAttack");
                this.IsBigKickback = info.GetBoolean("IsBigKickback");
            }
            if(fileVersion >= 2) {

            }

        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
            base.GetObjectData(info, ctxt);
            AttackClip.GetObjectData(info);
            ParryClip.GetObjectData(info);
            ParryToStunClip.GetObjectData(info);

            // Writes the class constant rather than fileVersion, so resaving loaded data stamps it
            // with the current version.
            info.AddValue("FileVersion", VERSION);
            info.AddValue("AnimationType", (int)this.AnimationType);
            info.AddValue("KeyFrameEvents", this.KeyFrameEvents);
            
            info.AddValue("IsUnblockabel", IsUnblockabel);
            info.AddValue("AddRotationAfter", AddRotationAfter);
            info.AddValue("IsBaseAttack", IsBaseAttack);
            info.AddValue("IsBigKickback", IsBigKickback);
        }

        /// <summary>
        /// Returns the Frame of the first keyframe event, in list order, whose command list
        /// contains aEvent, and 0 when none does.
        /// </summary>
        public int GetEventCall(string aEvent) {
            for (int i = 0; i < this.KeyFrameEvents.Count; i++) {
                for (int j = 0; j < KeyFrameEvents[i].ComandAndValue.Count; j++) {
                    if (KeyFrameEvents[i].ComandAndValue[j] == aEvent) {
                        return KeyFrameEvents[i].Frame;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Only the first event containing EnemyKickbackDone decides the result: its sixth other
        /// value, cast to int, must be above zero. Later matches are never checked, and no match
        /// gives false.
        /// </summary>
        public bool ShouldGoIntoIdle() {
            for (int i = 0; i < this.KeyFrameEvents.Count; i++) {
                for (int j = 0; j < KeyFrameEvents[i].ComandAndValue.Count; j++) {
                    if (KeyFrameEvents[i].ComandAndValue[j] == "EnemyKickbackDone") {
                        int value = (int)KeyFrameEvents[i].otherValues[5];

                        if (value > 0) {
                            return true;
                        } else {
                            return false;
                        }
                    }
                }
            }
            return false;
        }
    }
}
