/*
 * Fixed reference values that the test builders use as defaults for addresses, cities and
 * countries, grouped by nested class.
 */
namespace Ixdalin.Mobile.Core.Testing
{
    using System;

    public class TestData
    {
        /// <summary>
        /// Test data for <see cref="Address"/>
        /// </summary>
        public class Address
        {
            /// <summary>
            /// A Guid cannot be const, so the ids are static fields while the strings are
            /// constants.
            /// </summary>
            public static Guid CityId = new Guid("fd9747be-242c-4e3e-b287-6d4736c690ca");
            public const string CityName = "Exampleton";
            public const string PostalCode = "1000";

            public const string Street = "Example Street";
            public const string HouseNumber = "10";

            /// <summary>
            /// This value is the first four letters of CityName "Exampleton".
            /// </summary>
            public const string CityFilterValue = "Exam";
        }

        public class Countries
        {
            public class Afghanistan
            {
                public static Guid CountryId = new Guid("f48449f5-b9d2-4079-8f6a-e7bf12f96ba6");
                public const string CountryName = "Afghanistan";
                public const string CountryCode = "AF";
            }

            public class Belgium
            {
                public static Guid CountryId = new Guid("f2b9fb2e-ecc5-4c92-a304-5751a74b629e");
                public const string CountryName = "Belgium";
                public const string CountryCode = "BE";
            }
        }
    }
}
