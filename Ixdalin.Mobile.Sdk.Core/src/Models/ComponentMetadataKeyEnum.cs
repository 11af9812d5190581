/*
 * Keys for component metadata; each named key maps to snake_case text in both EnumMember and
 * Description, e.g. SalesItemReference to sales_item_reference.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Ixdalin.Mobile.Sdk.Core.Models;

/// <summary>
/// No converter is attached, so default Newtonsoft settings write numbers; the EnumMember text
/// applies only under a string enum converter or data-contract serializer.
/// </summary>
public enum ComponentMetadataKeyEnum
{
  /// <summary>
  /// Unknown is 0, the default for an unset value, and has no text attribute.
  /// </summary>
  Unknown,
  [EnumMember(Value = "sales_item_reference")]
  [Description("sales_item_reference")]
  SalesItemReference,
  [EnumMember(Value = "warranty_number")]
  [Description("warranty_number")]
  WarrantyNumber,
  [EnumMember(Value = "installation_type")]
  [Description("installation_type")]
  InstallationType,
  [EnumMember(Value = "fabric_code")]
  [Description("fabric_code")]
  FabricCode,
  [EnumMember(Value = "fabric_type")]
  [Description("fabric_type")]
  FabricType,
  [EnumMember(Value = "color_code")]
  [Description("color_code")]
  ColorCode,
  [EnumMember(Value = "product")]
  [Description("product")]
  Product,
  [EnumMember(Value = "family")]
  [Description("family")]
  Family,
  [EnumMember(Value = "height")]
  [Description("height")]
  Height,
  [EnumMember(Value = "width")]
  [Description("width")]
  Width,
  [EnumMember(Value = "orientation")]
  [Description("orientation")]
  Orientation,
  [EnumMember(Value = "positioning")]
  [Description("positioning")]
  Positioning,
}
