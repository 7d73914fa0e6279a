using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;

namespace mastermind.hol.gamedata.util
{
    public class ExpressionUtil
    {
        // example formula, {int, round digits} = "196*7.224+0,2"
        // vit......... 196*7.224+0 = 1415.904
        // round...... ,2 = 1415.90
        // returns 1415.90
        public static float Parse(string formula, Dictionary<string, int> tokenMap)
        {
            // replace tokens in formula
            foreach (var pair in tokenMap)
            {
                // Tokens are replaced as plain substrings, in the dictionary's enumeration order.
                formula = formula.Replace(pair.Key, pair.Value.ToString());
            }

            // remove formatting
            var formatSplit = formula.Split(',');

            // value calulation split
            var valueSplit = formatSplit[0].Split('+');
            // With no '+', the last '-' part becomes the signed modifier, e.g. "10*2-3,0" gives
            // factors 10 and 2 and modifier -3, so 17.
            if (valueSplit.Length == 1)
            {
                valueSplit = formatSplit[0].Split('-');
                var modifier = '-' + valueSplit.Last();
                // The first part is the whole expression with the trailing "-C" removed.
                valueSplit[0] = formatSplit[0].Replace(modifier, string.Empty);
                valueSplit[1] = modifier;
            }

            // multiplier split
            var multiplierSplit = valueSplit[0].Split('*');
            var factorA = float.Parse(multiplierSplit[0]);
            var factorB = float.Parse(multiplierSplit[1]);
            var mod = float.Parse(valueSplit[1]);

            // complete the formula and round it
            var unformattedValue = factorA*factorB + mod;
            int roundDigits = 0;
            // If the digits part doesn't parse, roundDigits stays 0.
            int.TryParse(formatSplit[1], out roundDigits);
            // Truncates rather than rounds: 1415.904 with 2 digits gives 1415.90.
            return MathUtil.Truncate(unformattedValue, roundDigits);
        }

        /// <summary>
        /// Evaluates formulas within description string.
        /// AcceptedDescription formulas look like {int}, where the number corresponds to the
        /// index of the formula that belongs in each spot
        /// [3] Slash an enemy for {0} {1}, it casts 2 times and has a {2} chance to miss.
        /// three formula strings must be passed in for this description.
        /// </summary>
        /// <param name="description"></param>
        /// <param name="formulae">the nth formula corresponds to the nth {} in the description</param>
        /// <param name="tokenMap"></param>
        /// <param name="comparisonTokenMap"> if not null, add (+/-) string after each evaluated formula</param>
        /// <returns></returns>
        public static string EvaluateDescription(string description, List<string> formulae, Dictionary<string, int> tokenMap,
            Dictionary<string, int> comparisonTokenMap = null)
        {
            // Without formulas or text, the description is returned unchanged.
            if (formulae == null || formulae.Count == 0 || string.IsNullOrEmpty(description))
            {
                return description;
            }

            var evaluatedDescription = description;

            // split out description, find count of {x} that need formulas
            var splitDescription = description.Split(new [] {'{', '}'}, System.StringSplitOptions.RemoveEmptyEntries);
            // The highest index found sets how many placeholders are processed; any fragment
            // between braces that is just an integer counts.
            int numFormula = 0;
            foreach (var s in splitDescription)
            {
                int index = 0;    // not numbered formulas
                int.TryParse(s, out index);   
                numFormula = index > numFormula ? index : numFormula;
            }
            
            // go through each formula
            for (var i = 0; i <= numFormula; i++)
            {
                // set up numbers inside of desired replace
                var formatting = string.Empty;
                var replaceKey = "{" + i + "}";
                // The character right after the placeholder, unless it is a space, is consumed and
                // re-appended after the value, so "{0}%" keeps its "%".
                var tail =description.IndexOf(replaceKey) + replaceKey.Length < description.Length ? description[description.IndexOf(replaceKey) + replaceKey.Length].ToString() : string.Empty;
                if (!tail.Equals(" "))
                {
                    replaceKey += tail;
                    formatting = tail;
                }

                // More placeholders than formulas: logs an error and fills the slot with the first
                // formula's value.
                if (i >= formulae.Count)
                {
                    var firstFormula = Parse(formulae[0], tokenMap);
                    Logger.Error(string.Format("Description formula count error, found {0} expecting {1}. Description: {2}", formulae.Count,
                        numFormula + 1, description));
                    formatting = firstFormula + formatting;
                }
                else
                {
                    // get value of formula
                    var result = Parse(formulae[i], tokenMap);
                    formatting = result + formatting;

                    if (comparisonTokenMap != null)
                    {
                        // The same formula evaluated with the comparison tokens; the difference is
                        // rounded to the formula's own digits.
                        var backupValue = Parse(formulae[i], comparisonTokenMap);
                        var diff = result - backupValue;

                        var splitFormula = formulae[i].Split(',');
                        var roundDigits = 0;
                        int.TryParse(splitFormula[1], out roundDigits);

                        diff = MathUtil.Round(diff, roundDigits);

                        // Differences that round to zero are not shown; otherwise green with a
                        // leading "+" or red, closed by "[-]".
                        if (System.Math.Abs(diff) > float.Epsilon)
                        {
                            // add diff with color depending on positive or negative
                            formatting = string.Format("{0} {1}({2}{3}){4}", 
                                formatting, diff > 0f ? "[229908]" : "[FF0000]", diff > 0f ? "+" : string.Empty, diff, "[-]");

                        }
                    }
                }

                evaluatedDescription = evaluatedDescription.Replace(replaceKey, formatting);
            }

            return evaluatedDescription;
        }
    }
}
