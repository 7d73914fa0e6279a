/*
 * Picks a bracketed hex color tag for a stat value: white for zero and red for any other value
 * below 1.
 */
namespace mastermind.gamedata.util
{
    public class ColorUtil
    {
        public static string GetStatColor(float value)
        {
            var statColor = string.Empty;
            if (value == 0)
            {
                statColor = "[FFFFFF]";
            }
            else if (value < 1)
            {
                statColor = "[FF0000]";
            }
            else if (value > 0)
            {
                // Only values of 1 and above reach this branch, e.g. 0.5 and -3 both show red.
                statColor = "[229908]";
            }
            return statColor;
        }
    }
}
