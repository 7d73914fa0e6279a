using System.Collections.Generic;
using mastermind.core.util;

namespace mastermind.hol.battlesim.model
{
    /// <summary>
    /// Skills that share one priority. BattleSkills yields them in weighted random order without
    /// replacement.
    /// </summary>
    public class BattleSkillPriorityGroup
    {
        struct WeightRecord
        {
            /// <summary>
            /// The index of this weight record in the group.
            /// </summary>
            public int Index;

            /// <summary>
            /// The weight for this record.
            /// </summary>
            public float Weight;

            /// <summary>
            /// The sum of this record's weight plus the weights of all records before this record.
            /// </summary>
            public float WeightTotal;

            public WeightRecord(int index, float weight, float weightTotal)
            {
                Index = index;
                Weight = weight;
                WeightTotal = weightTotal;
            }
        }

	    float _totalWeight;

        /// <summary>
        /// List of WeightRecords used for selecting skills in proper priority order. Stored as class data member
        /// so that it does not need to be reallocated each time we need to select a random skill.
        /// </summary>
        private List<WeightRecord> _weights;

        /// <summary>
        /// Battle skills in this priority group. Stored as a data member to avoid having to do
        /// an extra allocation in BattleSkills().
        /// </summary>
        private List<IBattleSkill> _battleSkills;

        public BattleSkillPriorityGroup()
        {
            _weights = new List<WeightRecord>();
            _battleSkills = new List<IBattleSkill>();
        }

        public int Priority { get; set; }

        public void Add(IBattleSkill bs)
        {
            // Overwritten by every added skill, so the group holds the priority of the last skill
            // added.
            Priority = bs.Skill.StaticSkill.Priority;
            _totalWeight += bs.Skill.StaticSkill.Weight;

            // Stores running totals. Weights 2, 3 and 5 give totals 2, 5 and 10.
            _weights.Add(new WeightRecord(_weights.Count, bs.Skill.StaticSkill.Weight, _totalWeight));

            _battleSkills.Add(bs);
        }

        public IEnumerable<IBattleSkill> BattleSkills()
        {
            if (_battleSkills.Count > 0)
	        {
                // A single skill is yielded without drawing a random number.
                if (_battleSkills.Count == 1)
                {
                    yield return _battleSkills[0];
                }
                else
                {
                    // Works on a copy, so each enumeration is a fresh draw and the stored records
                    // stay intact. Draws happen lazily as the caller iterates.
                    var weights = new List<WeightRecord>(_weights);

                    while (weights.Count > 0)
		            {
                        var totalWeight = weights[weights.Count - 1].WeightTotal;

                        var rnd = BattleSimRandomUtil.NextFloatRange(0f, totalWeight);

                        // With totals 2, 5 and 10, a draw of 4 picks index 1.
                        var index = BisectRight(weights, rnd);
                        var found = weights[index];

                        // Removes the picked weight from later totals. Taking index 1 turns 2, 5,
                        // 10 into 2, 7.
                        for (var i = index + 1; i < weights.Count; ++i)
                        {
                            var w = weights[i];
                            w.WeightTotal -= found.Weight;
                            weights[i] = w;
                        }
                        
                        weights.RemoveAt(index);
                        
                        yield return _battleSkills[found.Index];
		            }
                }
            }
        }

        private int BisectRight(List<WeightRecord> weights, float x)
        {
            // Returns the first index whose total is at least x, so a draw on a boundary belongs
            // to the lower record.
            int a = 0;
            int b = weights.Count;
                
            while (a < b)
            {
                int c = (a + b) / 2;
                if (x <= weights[c].WeightTotal)
                    b = c;
                else
                    a = c+1;
            } 

            return a;
        }
    }
}
