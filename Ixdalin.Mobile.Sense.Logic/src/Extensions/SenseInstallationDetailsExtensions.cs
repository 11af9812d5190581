/*
 * Turns the integer zone size and occupation stored in SenseInstallationDetails into display
 * labels. Each stored value is a 1-based position in a label list chosen by building type and, for
 * area, by unit. Residential lists are generated number sequences and public lists are fixed
 * brackets. The ToString methods pick a list with one of the public getters and index it with the
 * stored value minus one.
 */
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class SenseInstallationDetailsExtensions
    {
        #region "Private contants"
        /// <summary>
        /// These are the top labels of the generated residential lists; each is appended after the
        /// last plain number.
        /// </summary>
        private const string MoreThanHundred = ">100";
        private const string MoreThanThousand = ">1000";
        private const string MoreThanTen = ">10";
        /// <summary>
        /// Shown in place of a label when the building type is Unknown.
        /// </summary>
        private const string UnknownValue = "-";
        #endregion

        #region "Public extension methodes"

        /// <summary>
        /// Convert the zone size integer value to a user readable string
        /// </summary>
        /// <param name="details"></param>
        /// <returns></returns>
        public static string ZoneSizeToString(this SenseInstallationDetails details, AreaEnum areaUnit)
        {
            // The label list depends on the building type. Unknown shows "-" and any other type
            // throws.
            List<string> labels;
            switch (details.BuildingType)
            {
                case Sdk.Core.Models.BuildingType.Residential:
                    labels = details.GetAreaPrivateValuesLabels(areaUnit);
                    break;
                case Sdk.Core.Models.BuildingType.Public:
                    labels = details.GetAreaPublicValuesLabels(areaUnit);
                    break;
                case Sdk.Core.Models.BuildingType.Unknown:
                    return UnknownValue;
                default:
                    throw new NotSupportedException($"Building type {details.BuildingType} is not supported.");
            }
            // ZoneSize is 1-based: for a residential building in square meters, 1 gives "1" and
            // 100 gives ">100", while 0 or a value past the list length makes ElementAt throw.
            return labels.ElementAt(details.ZoneSize - 1);
        }

        /// <summary>
        /// Convert the occupation integer value to a user readable string
        /// </summary>
        /// <param name="details"></param>
        /// <returns></returns>
        public static string OccupationToString(this SenseInstallationDetails details)
        {
            // Same selection as ZoneSizeToString, except that the occupation lists do not depend
            // on the area unit.
            List<string> labels;
            switch (details.BuildingType)
            {
                case Sdk.Core.Models.BuildingType.Residential:
                    labels = details.GetOccupationPrivateValuesLabels();
                    break;
                case Sdk.Core.Models.BuildingType.Public:
                    labels = details.GetOccupationPublicValuesLabels();
                    break;
                case Sdk.Core.Models.BuildingType.Unknown:
                    return UnknownValue;
                default:
                    throw new NotSupportedException($"Building type {details.BuildingType} is not supported.");
            }

            // Occupation is 1-based too: on a residential building 3 gives "3" and 10 gives ">10";
            // on a public building 1 gives "<5" and 6 gives ">500".
            return labels.ElementAt(details.Occupation - 1);
        }

        /// <summary>
        /// Returns the area certain area (private building) value labels
        /// </summary>
        /// <param name="details"></param>
        /// <param name="areaUnit"></param>
        /// <returns></returns>
        public static List<string> GetAreaPrivateValuesLabels(this SenseInstallationDetails details, AreaEnum areaUnit)
        {
            // The list starts empty, so an AreaEnum value other than the two handled returns an
            // empty list and any index into it then throws.
            List<string> values = new List<string>();

            switch (areaUnit)
            {
                case AreaEnum.SquareMeters:
                    // Range(1, 99) yields 1 through 99, so with ">100" added the list has 100
                    // entries.
                    values = Enumerable.Range(1, 99).Select(i => i.ToString()).ToList();
                    values.Add(MoreThanHundred);
                    break;
                case AreaEnum.SquareFeet:
                    // SeqInclusive(10, 990, 10) yields 10, 20 and so on up to 990, which is 99
                    // numbers, so with ">1000" this list also has 100 entries. The same ZoneSize
                    // therefore picks the same position in either unit, for example 5 gives "5" in
                    // square meters and "50" in square feet.
                    values.AddRange(SeqInclusive(start: 10, end: 990, step: 10).Select(i => i.ToString()));
                    values.Add(MoreThanThousand);
                    break;
            }

            return values;
        }

        /// <summary>
        /// Returns the area occupation (private building) value labels
        /// </summary>
        /// <param name="details"></param>
        /// <returns></returns>
        public static List<string> GetOccupationPrivateValuesLabels(this SenseInstallationDetails details)
        {
            // Range(1, 9) gives "1" through "9", and ">10" becomes the tenth entry.
            List<string> values = Enumerable.Range(1, 9).Select(i => i.ToString()).ToList();
            values.Add(MoreThanTen);

            return values;
        }

        /// <summary>
        /// Returns the area certain area (public building) value labels
        /// </summary>
        /// <param name="details"></param>
        /// <param name="areaUnit"></param>
        /// <returns></returns>
        public static List<string> GetAreaPublicValuesLabels(this SenseInstallationDetails details, AreaEnum areaUnit)
        {
            // Both public lists have 21 brackets, so a stored ZoneSize picks the same position in
            // either unit; for example, 10 gives "1000-1499" in square feet and "100-149" in
            // square meters. An unlisted AreaEnum falls to the square-meter list.
            switch (areaUnit)
            {
                case AreaEnum.SquareFeet:
                    return new List<string>
                    {
                        "<50",
                        "50-99",
                        "100-149",
                        "150-199",
                        "200-299",
                        "300-399",
                        "400-599",
                        "600-799",
                        "800-999",
                        "1000-1499",
                        "1500-1999",
                        "2000-2999",
                        "3000-3999",
                        "4000-5999",
                        "6000-7999",
                        "8000-9999",
                        "10000-14999",
                        "15000-19999",
                        "20000-29999",
                        "30000-49999",
                        ">50000"
                    };
                case AreaEnum.SquareMeters:
                default:
                    return new List<string>
                    {
                        "<5",
                        "5-10",
                        "10-14",
                        "15-19",
                        "20-29",
                        "30-39",
                        "40-59",
                        "60-79",
                        "80-99",
                        "100-149",
                        "150-199",
                        "200-299",
                        "300-399",
                        "400-599",
                        "600-799",
                        "800-999",
                        "1000-1499",
                        "1500-1999",
                        "2000-2999",
                        "3000-4999",
                        ">5000"

                    };
            }
        }

        /// <summary>
        /// Returns the area occupation (public building) value labels
        /// </summary>
        /// <param name="details"></param>
        /// <returns></returns>
        public static List<string> GetOccupationPublicValuesLabels(this SenseInstallationDetails details)
        {
            // There are six fixed brackets, so a public Occupation runs from 1 to 6.
            List<string> values = new List<string>
            {
                "<5",
                "5-9",
                "10-29",
                "30-99",
                "100-499",
                ">500"
            };
            return values;
        }


        #endregion

        #region "Private extension methodes"
        /// <summary>
        /// Helper method to generate linq integer sequences
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="step"></param>
        /// <returns></returns>
        internal static IEnumerable<int> SeqInclusive(int start, int end, int step)
        {
            // end is inclusive, so start 10, end 990 and step 10 ends on 990; step must be
            // positive, because i only grows by step.
            for (int i = start; i <= end; i += step)
                yield return i;
        }
        #endregion

    }
}
