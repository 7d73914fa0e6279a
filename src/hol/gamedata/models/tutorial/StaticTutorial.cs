/*
 * Protobuf-serialized static definition of one tutorial step: its prerequisites, the named game
 * object it targets, how the arrow, text box and text are placed, what kind of step it is, and how
 * completion delay, resets, input blocking and once-per-session play behave.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.tutorial
{
    [ProtoContract]
    public class StaticTutorial : StaticModel, IStaticTutorial
    {   
        /// <summary>
        /// The backing field starts true, so a step blocks input unless something sets BlockInput
        /// to false.
        /// </summary>
        private bool _blockInput = true;

        [ProtoMember(1)]
        public TutorialPrereqType PrereqType { get; set; }

        [ProtoMember(2)]
        public int PrereqId { get; set; }

        [ProtoMember(3)]
        public float Radius { get; set; }

        [ProtoMember(4)]
        public string TargetGameobjectName { get; set; }

        [ProtoMember(5)]
        public TutorialArrowDirection ArrowDirection { get; set; }

        [ProtoMember(6)]
        public MMVector2 ArrowOffset { get; set; }

        [ProtoMember(7)]
        public TutorialTextBoxAnchor TextBoxAnchor { get; set; }

        [ProtoMember(8)]
        public MMVector3 TargetOffset { get; set; }

        [ProtoMember(9)]
        public MMVector2 TextOffset { get; set; }

        [ProtoMember(10)]
        public string Text { get; set; }

        [ProtoMember(11)]
        public TutorialStepType Type { get; set; }

        [ProtoMember(12)]
        public double CompletionDelaySeconds { get; set; }

        [ProtoMember(13)] 
        public int ResetStep { get; set; }

        [ProtoMember(14)]
        public bool IsLastStep { get; set; }

        [ProtoMember(15)] 
        public bool SkipIfComplete { get; set; }

        [ProtoMember(16)]
        public List<int> ResetStepChain { get; set; }


        /// <summary>
        /// Holds the minimum player level and dungeon prerequisites as a separate record alongside
        /// PrereqType and PrereqId.
        /// </summary>
        [ProtoMember(17)]
        public StaticTutorialPrereqRef PrereqConditions { get; set; }

        [ProtoMember(18)]
        public bool BlockInput
        {
            get { return _blockInput; }
            set { _blockInput = value; }
        }

        [ProtoMember(19)]
        public bool OncePerSession { get; set; }


        public override string ToString()
        {
            // Id and Name come from StaticModel.
            return string.Format("TutorialStep {0}: {1}", Id, Name);
        }
    }
}
