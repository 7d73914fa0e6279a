/*
 * Tracks world positions for a list of static visual effects anchored to the caster, the target or
 * the effect origin. Start records the start time, fills VfxPositions with one position per list
 * entry and may copy a character radius into RadiusYards. While the state is Started, Update
 * recomputes the positions on each tick, and it calls Stop once now is 5.0 past StartTime. Stop
 * sets the Completed state, which is all IsComplete reports. VisualFxCommandMap registers
 * VisualFxCommand as the class for IVisualFxCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.battlesim.commands.common;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.battlesim.commands.visualfx
{
    public class VisualFxCommand : AbstractSimCommand, IVisualFxCommand
    {
        /// <summary>
        /// Parallel to StaticVisualFxList: slot i holds the position of entry i.
        /// </summary>
        protected MMVector3[] VfxPositions;
        protected double StartTime;

        public VisualFxCommand()
        {
        }

        public List<IStaticVisualFx> StaticVisualFxList { get; set; }
        public ICommandTarget EffectOrigin { get; set; }
        public string Name { get; set; }
        public ICommandTarget Target { get; set; }
        public float RadiusYards { get; set; }
        protected VisualFxBattleCommandState VisualFxBattleCommandState { get; set; }

        public override bool IsComplete
        {
            get { return VisualFxBattleCommandState == VisualFxBattleCommandState.Completed; }
            // Writes are ignored, so completion can only come from the state.
            protected set { }
        }

        public override void Start(double now)
        {
            StartTime = now;

            // Allocated before GetVfxPositions, which writes one slot per list entry in list
            // order.
            VfxPositions = new MMVector3[StaticVisualFxList.Count];
            GetVfxPositions();

            // Each matching entry overwrites RadiusYards, so with several entries the last one
            // that sets it wins; launch and bone locations have no case here and leave it
            // unchanged.
            foreach (var staticVisualFx in StaticVisualFxList)
            {
                if (staticVisualFx.RespectCharacterRadius)
                {
                    switch (staticVisualFx.Location)
                    {
                        case VisualFxLocation.Caster:
                        case VisualFxLocation.CasterMid:
                        case VisualFxLocation.CasterTop:
                        {
                            RadiusYards = Caster.Radius;
                            break;
                        }
                        case VisualFxLocation.Target:
                        case VisualFxLocation.TargetMid:
                        case VisualFxLocation.TargetTop:
                        {
                            // A target with no character leaves the radius unchanged.
                            if (Target.Character != null)
                            {
                                RadiusYards = Target.Character.Radius;
                            }
                            break;
                        }
                        case VisualFxLocation.EffectOrigin:
                        {
                            if (EffectOrigin.Character != null)
                            {
                                RadiusYards = EffectOrigin.Character.Radius;
                            }
                            break;
                        }
                    }
                }
            }
        }

        public override void Update(double now, double deltaSeconds)
        {
            if (VisualFxBattleCommandState == VisualFxBattleCommandState.Started)
            {
                // Example: StartTime 12.0 and now 17.0 give 5.0, so the command stops on that
                // tick.
                if (now - StartTime >= 5.0)
                {
                    Stop();
                }
                else
                {
                    // Recomputed on every tick so the effects follow moving characters.
                    GetVfxPositions();
                }
            }
        }

        public override void Stop()
        {
            VisualFxBattleCommandState = VisualFxBattleCommandState.Completed;
        }

        protected void GetVfxPositions()
        {
            int i = 0;
            foreach (var staticVisualFx in StaticVisualFxList)
            {
                VfxPositions[i++] = GetVfxPosition(staticVisualFx);
            }
        }

        /// <summary>
        /// Top adds the full character height to y and Mid adds half of it: a caster at y 0 with
        /// height 2 gives 2 for CasterTop and 1 for CasterMid. Target and EffectOrigin add height
        /// only when a character is attached. Locations without a case throw
        /// NotImplementedException.
        /// </summary>
        private MMVector3 GetVfxPosition(IStaticVisualFx staticVisualFx)
        {
            MMVector3 position;
            switch (staticVisualFx.Location)
            {
                case VisualFxLocation.Caster:
                    position = Caster.Position;
                    break;
                case VisualFxLocation.CasterTop:
                    position = Caster.Position;
                    position.y += Caster.Height;
                    break;
                case VisualFxLocation.CasterMid:
                    position = Caster.Position;
                    position.y += Caster.Height*.5f;
                    break;
                case VisualFxLocation.CasterLaunch:
                    // Uses the caster's LocalProjectileOffset alone, without adding the caster
                    // position.
                    position = Caster.LocalProjectileOffset;
                    break;
                case VisualFxLocation.CasterBone:
                    position = Caster.Position;
                    break;
                case VisualFxLocation.Target:
                    position = Target.Position;
                    break;
                case VisualFxLocation.TargetTop:
                    position = Target.Position;
                    if (Target.Character != null)
                    {
                        position.y += Target.Character.Height;
                    }
                    break;
                case VisualFxLocation.TargetMid:
                    position = Target.Position;
                    if (Target.Character != null)
                    {
                        position.y += Target.Character.Height*.5f;
                    }
                    break;
                case VisualFxLocation.TargetBone:
                    position = Target.Position;
                    break;
                case VisualFxLocation.EffectOrigin:
                    position = EffectOrigin.Position;
                    if (EffectOrigin.Character != null)
                    {
                        position.y += EffectOrigin.Character.Height*.5f;
                    }
                    break;
                default:
                    throw new NotImplementedException();
            }

            // The per-entry Offset is added after the base position for every location.
            return position + staticVisualFx.Offset;
        }

        public override string ToString()
        {
            return string.Format("VisualFxCommand {0} caster={1} (id={2}) target={3}", 
                string.Join(", ", (from x in StaticVisualFxList select x.DisplayName).ToArray()), Caster.DisplayName,
                Caster.BattleCharacterID, Target);
        }
    }

    public class VisualFxCommandMap : NameToClassMap
    {
        /// <summary>
        /// One shared instance, created by the static field initializer.
        /// </summary>
        public static INameToClassMap Instance { get { return instance; } }
        private static INameToClassMap instance = new VisualFxCommandMap();

        public VisualFxCommandMap()
        {
        }

        protected override void RegisterClasses()
        {
            // Maps IVisualFxCommand to VisualFxCommand with the argument 0.
            RegisterNameToClass<IVisualFxCommand, VisualFxCommand>(0);
        }
    }
}
