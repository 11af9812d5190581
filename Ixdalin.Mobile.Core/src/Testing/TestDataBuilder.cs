using System;
using System.Linq;
using System.Text;

namespace Ixdalin.Mobile.Core.Testing
{
    public class TestDataBuilder
    {
        /// <summary>
        /// Simple Rnd instance to share between calls
        /// </summary>
        private static readonly Random Rnd = new Random();

        /// <summary>
        /// Simple vowel character array
        /// </summary>
        private static readonly char[] Vowels = "aeiouy".ToCharArray();

        /// <summary>
        /// Simple consonants character array
        /// </summary>
        private static readonly char[] Consonants = "bcdfghjklmnpqrstvwxz".ToCharArray();

        /// <summary>
        /// Generates a string of a given length
        /// </summary>
        /// <param name="length">The length of the string</param>
        /// <param name="character">The char to fill the string with</param>
        /// <returns>Mock string</returns>
        public static string GetString(int length, char character = 'a')
        {
            // A length of zero gives an empty string. A negative length throws
            // ArgumentOutOfRangeException from Enumerable.Repeat.
            return string.Join(string.Empty, Enumerable.Repeat(character, length));
        }

        /// <summary>
        /// Returns a random word that resembles english
        /// Uses simple vowel-consonant distribution and thus has no real contentual meaning
        ///
        /// Example: TestDataBuilder. GetRandomWord(10) could return "Paelevlolo"
        /// </summary>
        /// <param name="length">The amount of characters to generate</param>
        public static string GetRandomWord(int length)
        {
            var sb = new StringBuilder(length);

            // When consonant is true, the next appended character is a vowel.
            var consonant = Rnd.Next(0, 2) == 1;
            var elementCount = 0;

            for (var i = 0; i < length; i++)
            {
                // This is 0 or 1, while elementCount is at least 1 below. One of the two branches
                // therefore always fires, and letters strictly alternate, as in "bal" or "ebo".
                var randomVowelCount = Rnd.Next(0, 2);
                sb.Append(consonant ? Vowels[Rnd.Next(0, Vowels.Length)] : Consonants[Rnd.Next(0, Consonants.Length)]);

                elementCount++;
                if (consonant && elementCount >= randomVowelCount)
                {
                    consonant = false;
                    elementCount = 0;
                }
                else if (!consonant && elementCount >= randomVowelCount)
                {
                    consonant = true;
                    elementCount = 0;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns a phrase that resembles and english sentence but has no contentual meaning
        /// Uses the <see cref="GetRandomWord"/> to generate words, seperated by a space
        ///
        /// Example: Uilst Alevbau Betra Owatje
        /// </summary>
        /// <param name="words">Amount of words to generate</param>
        public static string GetRandomPhrase(int words)
        {
            // Each word is 4 to 9 letters plus one space, at most 10 characters, so words * 10
            // covers the longest phrase.
            var sb = new StringBuilder(words * 10);

            for (var i = 0; i < words; i++)
            {
                sb.Append(GetRandomWord(Rnd.Next(4, 10)));
                sb.Append(" ");
            }

            // Trim drops the space after the last word. Zero words gives an empty string.
            return sb.ToString().Trim();
        }
    }
}
