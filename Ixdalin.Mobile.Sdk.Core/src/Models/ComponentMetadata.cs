/*
 * Immutable key/value pair with value equality. Two instances are equal when both Key and Value
 * match by ordinal string comparison, and the hash combines the same two fields, so the type works
 * as a dictionary key or in sets.
 */
using System;
using System.Collections.Generic;
using static System.FormattableString;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class ComponentMetadata : IEquatable<ComponentMetadata>
    {
        public ComponentMetadata(string key, string value)
        {
            Key = key;
            Value = value;
        }
        
        public string Key { get; }
        /// <summary>
        /// Matches Key against the Description attributes of ComponentMetadataKeyEnum without
        /// throwing; a key that matches nothing gives the enum's first declared member.
        /// </summary>
        public ComponentMetadataKeyEnum KeyEnumValue => Key.ToEnumFromDescription<ComponentMetadataKeyEnum>(false).GetValueOrDefault();
        public string Value { get; }

        /// <summary>
        /// The default comparer handles null on either side before calling Equals, so two nulls
        /// compare equal and a null never equals an instance.
        /// </summary>
        public static bool operator ==(ComponentMetadata left, ComponentMetadata right)
        {
            return EqualityComparer<ComponentMetadata>.Default.Equals(left, right);
        }

        public static bool operator !=(ComponentMetadata left, ComponentMetadata right)
        {
            return !(left == right);
        }

        public bool Equals(ComponentMetadata other)
        {
            if (other is null)
                return false;
            return Key == other.Key &&
                   Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ComponentMetadata);
        }
        
        public override int GetHashCode()
        {
            // The multiplications may overflow; in C#'s default unchecked context they wrap
            // instead of throwing, and a null string adds a hash of 0.
            int hashCode = 206514262;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Key);
              hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Value);
            return hashCode;
        }
    }
}
