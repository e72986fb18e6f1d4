using System;

namespace PelvoZa.libPrint.BingMapAjaxHelpers
{
    public class PreDefinedColorsForBingAjax
    {
        // html colours (no '#') that stay apart from each other on the map; the palette repeats past its end
        private static readonly string[] districtColors =
        {
            "E6194B", "3CB44B", "FFE119", "4363D8", "F58231", "911EB4", "46F0F0", "F032E6", "BCF60C", "FABEBE",
            "008080", "E6BEFF", "9A6324", "FFFAC8", "800000", "AAFFC3", "808000", "FFD8B1", "000075", "808080"
        };

        public string GetColorFromIndex(int index)
        {
            return districtColors[index % districtColors.Length];
        }
    }
}
