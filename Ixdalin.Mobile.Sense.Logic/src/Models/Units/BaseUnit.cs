using System;

namespace Ixdalin.Mobile.Sense.Logic.Models.Units
{
    /// <summary>
    /// A value in one unit. It converts to double implicitly and through IConvertible, so the object
    /// that Type.Cast returns can be compared with plain numbers, cast through dynamic, or passed to
    /// Convert.ToInt32; conversions between units of one quantity are declared on the unit types.
    /// </summary>
    public abstract class BaseUnit : CustomUnit, IConvertible
    {
        protected BaseUnit(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public abstract string Unit { get; }

        public static implicit operator double(BaseUnit unit) => unit.Value;

        public override string ToString() => $"{Value} {Unit}";

        TypeCode IConvertible.GetTypeCode() => TypeCode.Object;
        bool IConvertible.ToBoolean(IFormatProvider? provider) => Convert.ToBoolean(Value, provider);
        byte IConvertible.ToByte(IFormatProvider? provider) => Convert.ToByte(Value, provider);
        char IConvertible.ToChar(IFormatProvider? provider) => Convert.ToChar(Value, provider);
        DateTime IConvertible.ToDateTime(IFormatProvider? provider) => Convert.ToDateTime(Value, provider);
        decimal IConvertible.ToDecimal(IFormatProvider? provider) => Convert.ToDecimal(Value, provider);
        double IConvertible.ToDouble(IFormatProvider? provider) => Value;
        short IConvertible.ToInt16(IFormatProvider? provider) => Convert.ToInt16(Value, provider);
        int IConvertible.ToInt32(IFormatProvider? provider) => Convert.ToInt32(Value, provider);
        long IConvertible.ToInt64(IFormatProvider? provider) => Convert.ToInt64(Value, provider);
        sbyte IConvertible.ToSByte(IFormatProvider? provider) => Convert.ToSByte(Value, provider);
        float IConvertible.ToSingle(IFormatProvider? provider) => Convert.ToSingle(Value, provider);
        string IConvertible.ToString(IFormatProvider? provider) => Convert.ToString(Value, provider);
        object IConvertible.ToType(Type conversionType, IFormatProvider? provider) => Convert.ChangeType(Value, conversionType, provider);
        ushort IConvertible.ToUInt16(IFormatProvider? provider) => Convert.ToUInt16(Value, provider);
        uint IConvertible.ToUInt32(IFormatProvider? provider) => Convert.ToUInt32(Value, provider);
        ulong IConvertible.ToUInt64(IFormatProvider? provider) => Convert.ToUInt64(Value, provider);
    }
}
