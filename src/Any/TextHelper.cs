using UnityEngine;

namespace Assets.Core.Any
{
    /// <summary>
    /// Keeps player-typed text to the characters the font can draw.
    /// </summary>
    public static class TextHelper
    {
        /// <summary>
        /// Drops every character the font lacks and trims the spaces around the name.
        /// </summary>
        public static string CorrectName(Font font, string text)
        {
            var name = string.Empty;

            foreach (var c in text)
            {
                if (CorrectChar(font, c) != '\0')
                    name += c;
            }

            return name.Trim();
        }

        /// <summary>
        /// Returns the character, or '\0' (which the input field rejects) if the font lacks it.
        /// </summary>
        public static char CorrectChar(Font font, char c)
        {
            return font.HasCharacter(c) ? c : '\0';
        }
    }
}
